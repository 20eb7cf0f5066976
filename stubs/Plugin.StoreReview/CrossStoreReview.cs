// Stand-in for Plugin.StoreReview: there is no store on this device, so RequestReview just completes.
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        Task RequestReview(bool testMode);
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReview();

        private class StoreReview : IStoreReview
        {
            public Task RequestReview(bool testMode) => Task.CompletedTask;
        }
    }
}
