// Stand-in for Plugin.FirebasePushNotification: there is no push service, so subscribing to a topic and dropping every topic do nothing.
namespace Plugin.FirebasePushNotification
{
    public interface IFirebasePushNotification
    {
        void Subscribe(string topic);
        void UnsubscribeAll();
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new NoPushService();

        private class NoPushService : IFirebasePushNotification
        {
            public void Subscribe(string topic) { }

            public void UnsubscribeAll() { }
        }
    }
}
