/*
 * Order states numbered 0 to 10 in declaration order, each with a Description label. The values
 * are implicit, so inserting a member shifts every later number.
 */
using System.ComponentModel;

namespace Infrastructure.Enums
{
    public enum OrderStatusEnum
    {
        [Description("Pending")]
        Pending,

        [Description("Accepted")]
        Accepted,

        /// <summary>
        /// Here and at CancellationNotPass, the Description text differs from the member name.
        /// </summary>
        [Description("Waiting for the cancellation")]
        WaitingForCancellation,

        [Description("Denied")]
        Denied,

        [Description("Canceled")]
        Canceled,

        [Description("Cancellation not pass")]
        CancellationNotPass,

        [Description("Refunded")]
        Refunded,

        [Description("Finish")]
        Finish,

        [Description("Cooking")]
        Cooking,

        [Description("Ready")]
        Ready,

        [Description("Completed")]
        Completed,
    }
}
