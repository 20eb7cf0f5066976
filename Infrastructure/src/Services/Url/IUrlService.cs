/*
 * Contract for the app's URL state: whether the app was opened from a URL, a referral code and
 * name with a change event, processors and listeners that receive URL parameters, and an
 * asynchronously built share link.
 */
using System;
using System.Threading.Tasks;

namespace Infrastructure.Services.Url
{
    public interface IUrlService
    {
        bool OpenedFromUrl { get; }

        string ReferralCode { get; }

        string ReferralName { get; }

        void ProcessAppUrlByViewModel(IUrlProcessor urlProcessor);

        void AddUrlListenerViewModel(IUrlListener urlListener);

        void SetAppOpeningDeppLinkParams(string appOpenedParam);

        void SetReferralCode(string referral, string name);

        void ClearReferralCode();

        Task<string> GetShareLinkAsync();

        event EventHandler<string> OnReferralChanged;
    }
}
