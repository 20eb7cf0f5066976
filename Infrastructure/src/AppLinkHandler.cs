/*
 * Hands the full text of an incoming app link's URI to the URL service as the app-opening
 * deep-link parameters.
 */
using System;
using Infrastructure.Services.Url;
using Prism.Ioc;

namespace Infrastructure
{
    public static class AppLinkHandler
    {
        public static void HandleAppLink(Uri uri)
        {
            var urlService = ContainerLocator.Container.Resolve<IUrlService>();
            urlService.SetAppOpeningDeppLinkParams(uri.ToString());
        }
    }
}
