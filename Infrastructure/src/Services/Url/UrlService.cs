/*
 * Holds the parameters from the deep link the app was opened with and hands copies of them to view
 * models. SetAppOpeningDeppLinkParams parses the link text, marks the app as opened from a URL,
 * resets which processors have run and notifies every registered listener.
 * ProcessAppUrlByViewModel then lets each processor type consume the parameters once per link.
 * Separately, it stores a referral code and name, raising OnReferralChanged through a weak event
 * manager, and builds a share link from the current user's invite code and full name.
 */
using Infrastructure.Services.BranchIo;
using Infrastructure.Services.User;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;

namespace Infrastructure.Services.Url
{
    public class UrlService : IUrlService
    {
        private readonly IBranchIoApiService _branchIoApiService;
        private readonly IUserService _userService;
        private readonly WeakEventManager<string> _referralCodeEventManager;

        public UrlService(IBranchIoApiService branchIoApiService, IUserService userService)
        {
            _branchIoApiService = branchIoApiService;
            _userService = userService;
            _alreadyProcessedUrl = new List<Type>();
            _parameters = new Dictionary<string, string>();
            _listeners = new List<IUrlListener>();
            _referralCodeEventManager = new WeakEventManager<string>();
        }

        private List<Type> _alreadyProcessedUrl;
        private Dictionary<string, string> _parameters;
        private List<IUrlListener> _listeners;

        public bool OpenedFromUrl { get; private set; }
        public string ReferralCode { get; private set; }
        public string ReferralName { get; private set; }

        public void ProcessAppUrlByViewModel(IUrlProcessor urlProcessor)
        {
            // Skips a processor whose type has already handled the current link, and skips all
            // processors when there are no parameters or the app was not opened from a URL.
            if (_alreadyProcessedUrl.Contains(urlProcessor.GetType()) ||
                !_parameters.Keys.Any() ||
                !OpenedFromUrl)
            {
                return;
            }

            try
            {
                urlProcessor.OnOpenedFromUrl(_parameters.ToDictionary(item => item.Key, item => item.Value));
            }
            finally
            {
                // Recorded in finally, so a processor that throws is still treated as done and is
                // not called again for this link.
                _alreadyProcessedUrl.Add(urlProcessor.GetType());
            }
        }

        public void AddUrlListenerViewModel(IUrlListener urlListener)
        {
            // Keeps one listener per concrete type: registering a new instance replaces any
            // earlier one of the same type.
            if (_listeners.Any(item => item.GetType() == urlListener.GetType()))
            {
                _listeners.RemoveAll(item => item.GetType() == urlListener.GetType());
            }

            _listeners.Add(urlListener);
        }

        public void SetAppOpeningDeppLinkParams(string appOpenedParam)
        {
            // Resetting first means an empty or null link still clears state; the old parameters
            // stay in memory, but OpenedFromUrl remains false, so ProcessAppUrlByViewModel does
            // nothing.
            _alreadyProcessedUrl.Clear();
            OpenedFromUrl = false;
            if (string.IsNullOrEmpty(appOpenedParam))
            {
                return;
            }

            OpenedFromUrl = true;
            _parameters = new Dictionary<string, string>();
            // Parses comma-separated name=value pairs. For " ref = abc,ref=x,bad" the key is "ref"
            // with value " abc", because spaces are stripped from names only. The second ref is
            // ignored because the first one wins, and "bad", like any item without exactly one
            // '=', is dropped.
            var array = appOpenedParam.Split(",");
            foreach (var item in array)
            {
                var parsedParam = item.Split("=");
                if (parsedParam.Length == 2)
                {
                    var paramName = parsedParam[0].Replace(" ", "");
                    var value = parsedParam[1];
                    if (!_parameters.ContainsKey(paramName))
                    {
                        _parameters.Add(paramName, value);
                    }
                }
            }

            foreach (var listener in _listeners)
            {
                // Each listener gets its own copy of the dictionary.
                listener.OnGetNewUrl(_parameters.ToDictionary(item => item.Key, item => item.Value));
            }
        }

        public void SetReferralCode(string referral, string name)
        {
            ReferralCode = referral;
            ReferralName = name;
            // The event carries the name, not the code.
            _referralCodeEventManager.RaiseEvent(this, ReferralName, nameof(OnReferralChanged));
        }
        
        public void ClearReferralCode()
        {
            // Clearing does not raise OnReferralChanged.
            ReferralCode = string.Empty;
            ReferralName = string.Empty;
        }

        public Task<string> GetShareLinkAsync()
        {
            return _branchIoApiService.GetUserReferralLinkAsync(_userService.InviteCode, _userService.FullName);
        }

        public event EventHandler<string> OnReferralChanged
        {
            add => _referralCodeEventManager.AddEventHandler(value, nameof(OnReferralChanged));
            remove => _referralCodeEventManager.RemoveEventHandler(value, nameof(OnReferralChanged));
        }
    }
}
