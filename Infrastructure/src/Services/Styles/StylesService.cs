/*
 * Loads the active theme from the CRM service, downloads its images into a local cache and then
 * applies the banners and theme to the home screen. FetchStyles first refreshes the home screen
 * from cache, then starts the theme request without waiting for it. Banner consumers learn of a
 * new list through BannersChanged, whose handlers are held weakly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.Api.Crm;
using Infrastructure.Models.Styles;
using Infrastructure.Models.UI;
using Infrastructure.Services.Cache;
using Infrastructure.Utils.Extensions;
using DataModel = Infrastructure.Models.Api.Crm.Data;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using System.IO;

namespace Infrastructure.Services.Styles
{
    public class StylesService : IStylesService
    {
        private readonly IApiClient _apiClient;

        private WeakEventManager<bool> _bannersChangedEventManager;
        /// <summary>
        /// Last theme received; it stays set if a later request brings no response, so that theme
        /// is downloaded and applied again.
        /// </summary>
        private DataModel _activeThemeData;
        private readonly HttpClient _httpClient = new HttpClient();

        public StylesService(IApiClient apiClient)
        {
            _apiClient = apiClient;
            _bannersChangedEventManager = new WeakEventManager<bool>();
        }

        public void FetchStyles()
        {
            LoadStyleFromCache();
            // Not awaited, so FetchStyles returns before the theme arrives, and any failure stays
            // inside the returned task.
            GetStylesExecute();
        }

        public event EventHandler<bool> BannersChanged
        {
            add => _bannersChangedEventManager.AddEventHandler(value);
            remove => _bannersChangedEventManager.RemoveEventHandler(value);
        }

        public List<BannerViewModel> Banners { get; private set; }

        private void LoadStyleFromCache()
        {
            HomeScreen.RefreshFromCache();
        }

        private async Task GetStylesExecute()
        {
            await _apiClient.ExecuteRequest(
                 () => _apiClient.CrmServiceApi.GetActiveTheme(
                AppConfiguration.CrmTenantId), handlers =>
                {
                    handlers.OnComplete(OnGetStylesComplete);
                }, isShowLoader: false, isBaseResponse: false);

            if (_activeThemeData == null)
            {
                return;
            }

            // Images are downloaded before the banners and theme are built, because both read them
            // from their cache paths; a failed download throws here and skips both steps.
            await DownLoadAllMediaAsync();

            ApplyBanners();
            ApplyTheme();
        }

        private void ApplyTheme()
        {
            HomeScreen.ApplyTheme(_activeThemeData);
        }

        private void ApplyBanners()
        {
            if (_activeThemeData == null)
            {
                return;
            }
            Banners = new List<BannerViewModel>();

            if (_activeThemeData.Banners != null)
            {
                foreach (Banner bannerItem in _activeThemeData.Banners.OrderBy(b => b.PositionNumber))
                {
                    // Banners without a media URL are skipped; the file path is derived from the
                    // URL, matching where DownloadMediaAsync writes it.
                    string cachedPath = bannerItem.Media?.Url?.GetCachePathForThemeResource();
                    if (cachedPath != null)
                    {
                        ImageSource imageSource = ImageSource.FromFile(cachedPath);
                        BannerViewModel banner = new BannerViewModel
                        {
                            ImageSource = imageSource,
                            Url = bannerItem.RedirectUrl.AddHttpPrefix(),
                        };

                        Banners.Add(banner);
                    }
                }
            }

            // Raised with true even when no banner made it into the list.
            _bannersChangedEventManager.RaiseEvent(this, true, nameof(BannersChanged));
        }

        private void OnGetStylesComplete(ActiveThemeResponse activeThemeResponse)
        {
            // A response with null Data leaves the theme null, which stops GetStylesExecute before
            // any download.
            _activeThemeData = activeThemeResponse.Data;
        }

        private Task DownLoadAllMediaAsync()
        {
            if (_activeThemeData == null)
            {
                return Task.CompletedTask;
            }

            List<Task> tasks = new List<Task>();

            AddDownloadTaskIfUrlNotNull(tasks, _activeThemeData.ThemeTopBackground?.Url);
            AddDownloadTaskIfUrlNotNull(tasks, _activeThemeData.HeaderImage?.Url);

            _activeThemeData.Banners?.ForEach((banner =>
            {
                AddDownloadTaskIfUrlNotNull(tasks, banner.Media?.Url);
            }));

            _activeThemeData.Icons?.ForEach(icon =>
            {
                AddDownloadTaskIfUrlNotNull(tasks, icon.Media?.Url);
            });

            // All downloads run at once, and the returned task faults if any one of them fails.
            return Task.WhenAll(tasks);
        }

        private void AddDownloadTaskIfUrlNotNull(ICollection<Task> tasks, string url)
        {
            // Null and empty URLs add no download task.
            if (!string.IsNullOrEmpty(url))
            {
                tasks.Add(DownloadMediaAsync(url));
            }
        }

        private async Task DownloadMediaAsync(string url)
        {
            if (url == null)
            {
                return;
            }

            byte[] downloadedBytes = await _httpClient.GetByteArrayAsync(url);
            string cachePathForThemeResource = url.GetCachePathForThemeResource();
            // The bytes are fetched first, but an existing file at the cache path is kept and not
            // overwritten.
            if (File.Exists(cachePathForThemeResource))
            {
                return;
            }

            await File.WriteAllBytesAsync(cachePathForThemeResource, downloadedBytes);
        }
    }
}
