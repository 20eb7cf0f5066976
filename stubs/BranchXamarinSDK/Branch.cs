// Stand-in for BranchXamarinSDK (Android side): a link the app is opened with is resolved by a GET of the link, whose JSON answer is the link's data.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace BranchXamarinSDK
{
    public class BranchContentMetadata
    {
        private readonly Dictionary<string, string> _custom = new Dictionary<string, string>();

        public BranchContentMetadata AddCustomMetadata(string key, string value)
        {
            _custom[key] = value;
            return this;
        }

        public Dictionary<string, string> GetCustomMetadata() => _custom;
    }

    public class BranchUniversalObject
    {
        public BranchContentMetadata metadata = new BranchContentMetadata();
    }

    public class BranchLinkProperties
    {
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();
    }

    // The app's handler takes the error and reads nothing from it.
    public class BranchError
    {
    }

    public interface IBranchBUOSessionInterface
    {
        void InitSessionComplete(BranchUniversalObject buo, BranchLinkProperties blp);
        void SessionRequestError(BranchError error);
    }

    public class BranchAndroid
    {
        private static readonly BranchAndroid Instance = new BranchAndroid();
        private static readonly HttpClient Http = new HttpClient();
        private readonly object _gate = new object();
        private IBranchBUOSessionInterface _callback;
        private Uri _pendingLink;

        public static BranchAndroid getInstance() => Instance;

        // Called from the activity's OnCreate; a link set before it is resolved now.
        public static void Init(object activity, string branchKey, IBranchBUOSessionInterface callback)
        {
            Uri link;
            lock (Instance._gate)
            {
                Instance._callback = callback;
                link = Instance._pendingLink;
                Instance._pendingLink = null;
            }
            if (link != null)
            {
                Resolve(link, callback);
            }
        }

        // The link the app was opened with (the intent's data).
        public void SetNewUrl(Uri link)
        {
            IBranchBUOSessionInterface callback;
            lock (_gate)
            {
                callback = _callback;
                if (callback == null)
                {
                    _pendingLink = link;
                    return;
                }
            }
            Resolve(link, callback);
        }

        private static void Resolve(Uri link, IBranchBUOSessionInterface callback)
        {
            // Like the SDK, the answer comes back on the thread that asked (the UI thread when it has a context).
            var context = SynchronizationContext.Current;
            // The request is under way before this returns, as the SDK's is once it has the link.
            var request = Http.GetStringAsync(link);
            Task.Run(async () =>
            {
                Action answer;
                try
                {
                    var data = JObject.Parse(await request);
                    var buo = new BranchUniversalObject();
                    var blp = new BranchLinkProperties();
                    foreach (var field in data.Properties())
                    {
                        if (field.Value.Type != JTokenType.String)
                        {
                            continue;
                        }
                        var value = (string)field.Value;
                        buo.metadata.AddCustomMetadata(field.Name, value);
                        if (field.Name.StartsWith("$"))
                        {
                            blp.controlParams[field.Name] = value;
                        }
                    }
                    answer = () => callback.InitSessionComplete(buo, blp);
                }
                catch (Exception)
                {
                    answer = () => callback.SessionRequestError(new BranchError());
                }
                if (context != null)
                {
                    context.Post(_ => answer(), null);
                }
                else
                {
                    answer();
                }
            });
        }
    }
}
