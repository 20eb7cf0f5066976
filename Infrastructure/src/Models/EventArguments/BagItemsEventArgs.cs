/*
 * Reports a bag change with an item count, a points balance and an event type, all fixed in the
 * constructor. ChangedItemIndex is the only settable property and is not a constructor argument,
 * so it stays zero unless assigned after creation.
 */
namespace Infrastructure.Models.EventArguments
{
    public class BagItemsEventArgs
    {
        #region Constructors

        public BagItemsEventArgs(int itemsCount, decimal pointsBalance, BagItemsEventType eventType)
        {
            ItemsCount = itemsCount;
            PointsBalance = pointsBalance;
            EventType = eventType;
        }

        #endregion

        #region Properties

        public int ItemsCount { get; }

        public decimal PointsBalance { get; }

        public BagItemsEventType EventType { get; }

        public int ChangedItemIndex { get; set; }

        #endregion
    }
}
