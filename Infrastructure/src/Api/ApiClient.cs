/*
 * Wraps five Refit REST clients and runs requests against them with shared loading, caching,
 * connectivity and error handling. SetBaseUrl builds every client through InitApiClient and must
 * run before any API property is read, since they stay null until then. Callers pass a request
 * delegate plus a callback that registers handlers on a CallbackHandlers object. ExecuteRequest
 * then shows an optional loader, tries the cache, checks connectivity, awaits the request and
 * sends the outcome to a registered handler or to the built-in dialogs. A 403 response or a
 * matching member error clears the whole cache and returns to the authorization page through
 * Logout.
 */
using Acr.UserDialogs;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Services.Cache;
using Infrastructure.ViewModels.Pages.Auth;
using I18NPortable;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Prism.Navigation;
using Refit;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Infrastructure.Api
{
    public sealed class ApiClient : IApiClient
    {
        private readonly ICacheService _cacheService;
        private readonly II18N _localization;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// True while a connection-error toast or alert is being shown. It is set and cleared only
        /// inside the main-thread lambda in OnConnectionError, so several offline requests at once
        /// raise one dialog instead of a stack of them.
        /// </summary>
        private bool _isShowingConnectionError;

        public ApiClient(ICacheService cacheService, II18N localization, INavigationService navigationService)
        {
            _cacheService = cacheService;
            _localization = localization;
            _navigationService = navigationService;
        }

        public ISybevanInfrastructureApi SybevanInfrastructureApi { get; private set; }

        public ISybevanOrderApi SybevanOrderApi { get; private set; }

        public ISybevanPaymentApi SybevanPaymentApi { get; private set; }

        public ISybevanPatronWebServiceApi SybevanPatronWebServiceApi { get; private set; }

        public ICrmService CrmServiceApi { get; private set; }

        /// <summary>
        /// Calling this again replaces all five API properties with new clients built from the new
        /// addresses.
        /// </summary>
        public void SetBaseUrl(string sybevanInfrastructureApiUrl, string sybevanOrderApiUrl, string sybevanPaymentApiUrl,
            string sybevanPatronWebServiceApiUrl,string crmServiceApiUrl)
            => InitApiClient(sybevanInfrastructureApiUrl, sybevanOrderApiUrl, sybevanPaymentApiUrl, sybevanPatronWebServiceApiUrl,crmServiceApiUrl);

        private void InitApiClient(string sybevanInfrastructureApiUrl, string sybevanOrderApiUrl, string sybevanPaymentApiUrl,
            string sybevanPatronWebServiceApiUrl,string crmServiceApiUrl)
        {
            // One inner handler is shared by all five clients; each client gets its own
            // LoggingMessageHandler wrapped around it.
            HttpClientHandler handler = new HttpClientHandler();

            HttpClient sybevanInfrastructureApiClient = new HttpClient(new LoggingMessageHandler(handler))
            {
                BaseAddress = new Uri(sybevanInfrastructureApiUrl)
            };

            HttpClient sybevanOrderApiClient = new HttpClient(new LoggingMessageHandler(handler))
            {
                BaseAddress = new Uri(sybevanOrderApiUrl)
            };

            HttpClient sybevanPaymentApiClient = new HttpClient(new LoggingMessageHandler(handler))
            {
                BaseAddress = new Uri(sybevanPaymentApiUrl)
            };

            HttpClient sybevanPatronWebServiceApiClient = new HttpClient(new LoggingMessageHandler(handler))
            {
                BaseAddress = new Uri(sybevanPatronWebServiceApiUrl)
            };

            HttpClient sybevanCrmServiceApiClient = new HttpClient(new LoggingMessageHandler(handler))
            {
                BaseAddress = new Uri(crmServiceApiUrl)
            };

            // One settings object serves every client, so request and response bodies of all five
            // APIs use camelCase JSON property names.
            var refitSettings = new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                })
            };

            SybevanInfrastructureApi = RestService.For<ISybevanInfrastructureApi>(sybevanInfrastructureApiClient, refitSettings);
            SybevanOrderApi = RestService.For<ISybevanOrderApi>(sybevanOrderApiClient, refitSettings);
            SybevanPaymentApi = RestService.For<ISybevanPaymentApi>(sybevanPaymentApiClient, refitSettings);
            SybevanPatronWebServiceApi=RestService.For<ISybevanPatronWebServiceApi>(sybevanPatronWebServiceApiClient, refitSettings);
            CrmServiceApi = RestService.For<ICrmService>(sybevanCrmServiceApiClient, refitSettings);
        }

        /// <summary>
        /// Order matters: handlers are registered, the loader is shown, a cache hit ends the call
        /// early, and only then is connectivity checked and the request sent. The loader is hidden
        /// in finally on every path, early returns included.
        /// </summary>
        public async Task ExecuteRequest<TResponse>(Func<Task<TResponse>> request,
            Action<CallbackHandlers<TResponse, Exception>> callback, bool isShowLoader = false, string cacheKey = null,
            bool isSaveToCache = false, bool isGetFromCache = false, bool isClearCache = false,
            bool isBaseResponse = true, bool showToast = true)
        {
            var callbackHandlers = new CallbackHandlers<TResponse, Exception>();
            // The callback runs synchronously before any work, so every handler it registers is in
            // place before a result or error can arrive.
            callback(callbackHandlers);

            try
            {
                if (isShowLoader)
                {
                    UserDialogs.Instance.ShowLoading();
                }

                if (isGetFromCache)
                {
                    // A cache hit is served even when the device is offline, and the network is
                    // never touched.
                    var cacheResponse = _cacheService.Get<TResponse>(cacheKey);

                    if (cacheResponse != null)
                    {
                        callbackHandlers.CompleteAction?.Invoke(cacheResponse);

                        return;
                    }
                }

                // Only full internet access counts as online; limited, local or unknown access
                // takes the offline branch.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var response = await request();

                    // With isBaseResponse true, TResponse must derive from BaseResponseModel.
                    // Otherwise the cast below yields null, reading Success throws, and the call
                    // ends in the general catch as an internal error.
                    if (isBaseResponse)
                    {
                        var responseModel = response as BaseResponseModel;

                        if (responseModel.Success)
                        {
                            // CompleteAction runs before the cache write, so an exception thrown
                            // by the handler skips caching and is reported as an internal error.
                            callbackHandlers.CompleteAction?.Invoke(response);

                            if (isSaveToCache)
                            {
                                _cacheService.Add(cacheKey, response);
                            }

                            if (isClearCache)
                            {
                                _cacheService.Clear(cacheKey);
                            }
                        }
                        else
                        {
                            // These two messages are matched exactly and with case; here no alert
                            // is shown before logging out.
                            if (responseModel.ErrorMessage == "Member not found" ||
                                responseModel.ErrorMessage == "Invalid MemberId")
                            {
                                await Logout();
                            }
                            else
                            {
                                // For any other failure the user sees the server's message and
                                // CompleteAction is not called; no registered error handler runs
                                // for this case.
                                await UserDialogs.Instance.AlertAsync(responseModel.ErrorMessage, _localization["error"],
                                    _localization["okay"]);

                            }
                        }
                    }
                    else
                    {
                        callbackHandlers.CompleteAction?.Invoke(response);
                    }
                }
                else
                {
                    // A registered ConnectionErrorAction replaces the default toast or alert
                    // entirely.
                    if (callbackHandlers.ConnectionErrorAction != null)
                    {
                        callbackHandlers.ConnectionErrorAction();
                    }
                    else
                    {
                        OnConnectionError(showToast);
                    }

                    // When offline, a request marked for saving serves its last cached value
                    // instead, after the connection error has been reported. With no cached value
                    // nothing more happens.
                    if (isSaveToCache)
                    {
                        var cacheResponse = _cacheService.Get<TResponse>(cacheKey);

                        if (cacheResponse == null)
                            return;

                        callbackHandlers.CompleteAction?.Invoke(cacheResponse);
                    }
                }
            }
            catch (ApiException apiException)
            {
                // A 403 ends the session: the cache is cleared, the app returns to the
                // authorization page, and no handler is called.
                if (apiException.StatusCode == HttpStatusCode.Forbidden)
                {
                    await Logout();

                    return;
                }

                if (callbackHandlers.ServerErrorAction != null)
                {
                    callbackHandlers.ServerErrorAction(apiException);
                }
                else
                {
                    OnServerError(apiException);
                }
            }
            catch (Exception ex)
            {
                // Every unexpected exception is reported to App Center first, whether or not a
                // handler is registered.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                if (callbackHandlers.InternalErrorAction != null)
                {
                    callbackHandlers.InternalErrorAction(ex);
                }
                else
                {
                    OnInternalError(ex);
                }
            }
            finally
            {
                if (isShowLoader)
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        /// <summary>
        /// Variant for endpoints that return a raw HttpResponseMessage. It has no cache support,
        /// and the HTTP status code is not inspected; only exceptions thrown inside request() reach
        /// the ApiException catch.
        /// </summary>
        public async Task ExecuteRequest<TResult>(
            Func<Task<HttpResponseMessage>> request,
            Action<CallbackHandlers<TResult, Exception>> callback,
            bool isShowLoader = false,
            bool showToast = true) where TResult : new()
        {
            var callbackHandlers = new CallbackHandlers<TResult, Exception>();
            callback(callbackHandlers);

            try
            {
                if (isShowLoader)
                {
                    UserDialogs.Instance.ShowLoading();
                }

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The await chain first awaits the response, then reads its body as a string.
                    var data = await (await request()).Content
                        .ReadAsStringAsync();

                    // Drops the first 76 and the last 9 characters before parsing. A body shorter
                    // than 85 characters throws here and goes to the internal-error path.
                    data = data.Substring(76, data.Length - 76 - 9);

                    var obj = JObject.Parse(data).GetValue("data");

                    // Only a missing "data" property takes this branch. A JSON null value is still
                    // a token and goes on to ToObject below.
                    if (obj is null)
                    {
                        var code = JObject.Parse(data).GetValue("code");

                        // The "code" token is read as a string, so both 0 and "0" match. For
                        // example, {"code":0} with TResult int completes with 0.
                        if (code?.ToString() == "0")
                        {
                            var result = code.ToObject<TResult>();

                            callbackHandlers.CompleteAction?.Invoke(result);

                            return;
                        }

                        // Code 1 reports an internal error with a null exception. Any other code,
                        // or none, returns with no callback at all.
                        if (code?.ToString() == "1")
                        {
                            callbackHandlers.InternalErrorAction?.Invoke(null);

                            return;
                        }

                        return;
                    }

                    var tResult = obj.ToObject<TResult>();

                    callbackHandlers.CompleteAction?.Invoke(tResult);
                }
                else
                {
                    if (callbackHandlers.ConnectionErrorAction != null)
                    {
                        callbackHandlers.ConnectionErrorAction();
                    }
                    else
                    {
                        OnConnectionError(showToast);
                    }
                }
            }
            catch (ApiException apiException)
            {
                if (apiException.StatusCode == HttpStatusCode.Forbidden)
                {
                    await Logout();

                    return;
                }

                if (callbackHandlers.ServerErrorAction != null)
                {
                    callbackHandlers.ServerErrorAction(apiException);
                }
                else
                {
                    OnServerError(apiException);
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                if (callbackHandlers.InternalErrorAction != null)
                {
                    callbackHandlers.InternalErrorAction(ex);
                }
                else
                {
                    OnInternalError(ex);
                }
            }
            finally
            {
                if (isShowLoader)
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        private void OnConnectionError(bool showToast)
        {
            // Dialog calls are marshalled to the UI thread, because ExecuteRequest may resume on a
            // background thread after an await.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (_isShowingConnectionError)
                {
                    return;
                }

                _isShowingConnectionError = true;

                try
                {
                    // Toast is not awaited, so the flag clears almost at once. AlertAsync holds
                    // the flag until the user dismisses the alert.
                    if (showToast)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(_localization["connection_error"])
                        {
                            Position = ToastPosition.Bottom
                        });
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(_localization["connection_error"],
                            _localization["error"], _localization["okay"]);
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
                finally
                {
                    _isShowingConnectionError = false;
                }
            });
        }

        private void OnServerError(ApiException apiException)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The error body is read as a BaseResponseModel so that the server's message
                    // can be shown.
                    var response = await apiException
                        .GetContentAsAsync<BaseResponseModel>();

                    await UserDialogs.Instance.AlertAsync(response?.ErrorMessage,
                        _localization["error"], _localization["okay"]);

                    // Unlike the success path, this comparison ignores case. The alert has already
                    // been shown before the logout. A null ErrorMessage throws in ToLower and ends
                    // in the catch below.
                    if (response != null)
                        if (response.ErrorMessage.ToLower() == "Member not found".ToLower() ||
                            response.ErrorMessage.ToLower() == "Invalid MemberId".ToLower())
                        {
                            await Logout();
                        }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            });
        }

        private void OnInternalError(Exception exception)
        {
        }

        /// <summary>
        /// Clears every cache entry and then navigates with an absolute path, which in Prism
        /// replaces the whole navigation stack.
        /// </summary>
        private async Task Logout()
        {
            _cacheService.ClearAll();

            await _navigationService.NavigateAsync($"/NavigationPage/{AuthorizationPageViewModel.PageName}");
        }
    }
}
