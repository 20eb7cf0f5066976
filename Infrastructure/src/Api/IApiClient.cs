/*
 * Gathers the five Refit service clients behind one object and lets their base URLs be set in a
 * single call. It also declares two generic runners that execute a request and report its result
 * or exception through a CallbackHandlers callback. The typed runner suits the JSON clients whose
 * calls return models. The HttpResponseMessage runner suits the form-encoded web service calls
 * that return raw responses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using I18NPortable;
using Infrastructure.Api.Handlers;
using Infrastructure.Models;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Services.Cache;
using Newtonsoft.Json;
using Refit;
using Essentials = Xamarin.Essentials;

namespace Infrastructure.Api
{
    public interface IApiClient
    {
        ISybevanInfrastructureApi SybevanInfrastructureApi { get; }

        ISybevanOrderApi SybevanOrderApi { get; }

        ISybevanPaymentApi SybevanPaymentApi { get; }

        ISybevanPatronWebServiceApi SybevanPatronWebServiceApi { get; }

        ICrmService CrmServiceApi { get; }

        void SetBaseUrl(string sybevanInfrastructureApiUrl,
                        string sybevanApiOrderUrl,
                        string sybevanApiPaymentUrl,
                        string sybevanPatronWebServiceApiUrl,
                        string crmServiceApiUrl);

        /// <summary>
        /// The request arrives as a delegate, so it does not start until the runner invokes it.
        /// Every option defaults to off except isBaseResponse and showToast, and cacheKey defaults
        /// to null.
        /// </summary>
        Task ExecuteRequest<TResponse>(Func<Task<TResponse>> request,
                                       Action<CallbackHandlers<TResponse, Exception>> callback,
                                       bool isShowLoader = false,
                                       string cacheKey = null,
                                       bool isSaveToCache = false,
                                       bool isGetFromCache = false,
                                       bool isClearCache = false,
                                       bool isBaseResponse = true,
                                       bool showToast = true);

        /// <summary>
        /// The new() constraint lets the runner create a TResult itself, and this overload takes no
        /// cache options.
        /// </summary>
        Task ExecuteRequest<TResult>(Func<Task<HttpResponseMessage>> request,
                                     Action<CallbackHandlers<TResult, Exception>> callback,
                                     bool isShowLoader = false,
                                     bool showToast = true) where TResult : new();
    }
}
