/*
 * Handles a completed Branch session by storing either a referral code or a deep-link path in the
 * URL service.
 */
using BranchXamarinSDK;
using Infrastructure.Services.Url;
using Infrastructure.Services.User;
using Prism.Ioc;

namespace Infrastructure
{
    public static class BranchIOHandler
    {
        public static void InitSessionComplete(BranchUniversalObject buo, BranchLinkProperties blp)
        {
            var urlService = ContainerLocator.Container.Resolve<IUrlService>();
            var userService = ContainerLocator.Container.Resolve<IUserService>();

            // The referral branch needs both metadata keys and a signed-out user. In every other
            // case, including a signed-in user with referral data, the $deeplink_path control
            // parameter is used if it is present; with neither, nothing is stored.
            if (buo.metadata.GetCustomMetadata().TryGetValue("referral", out var owner) &&
                !userService.IsAuthorised() &&
                buo.metadata.GetCustomMetadata().TryGetValue("referralName", out var referralName))
            {
                urlService.SetReferralCode(owner, referralName);
            }
            else if (blp.controlParams.TryGetValue("$deeplink_path", out var path))
            {
                urlService.SetAppOpeningDeppLinkParams(path);
            }
        }
    }
}
