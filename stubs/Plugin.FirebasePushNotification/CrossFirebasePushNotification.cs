// Stand-in for Plugin.FirebasePushNotification: Subscribe/UnsubscribeAll keep the set of subscribed topics.
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public interface IFirebasePushNotification
    {
        void Subscribe(string topic);
        void UnsubscribeAll();
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new TopicSet();

        private class TopicSet : IFirebasePushNotification
        {
            private readonly HashSet<string> _topics = new HashSet<string>();

            public void Subscribe(string topic) { lock (_topics) { _topics.Add(topic); } }

            public void UnsubscribeAll() { lock (_topics) { _topics.Clear(); } }
        }
    }
}
