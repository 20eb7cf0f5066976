/*
 * Implements the order API interface through Refit's IRequestBuilder, using the same pattern as
 * the infrastructure API. Each of the eight methods takes one request model and a cancellation
 * token, packs them into a two-element array, looks the method up by name and parameter types,
 * runs the result against the shared HttpClient, and casts it to a task of HttpResponseMessage.
 * Because the declared result is the raw response, Refit hands back the message whatever its
 * status code. The caller reads the body, checks the status and owns the disposable response. Each
 * method exists both as a public member and as an explicit interface member, and interface callers
 * reach the explicit one.
 */
#pragma warning disable
namespace Refit.Implementation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using System.Threading;
    using System.Runtime.CompilerServices;

    [InfrastructureRefitInternalGenerated.Preserve]
    [System.Reflection.Obfuscation(Exclude=true)]
    internal static partial class GeneratedInfrastructure
    {
        [ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [InfrastructureRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        partial class InfrastructureApiISybevanOrderApi : Infrastructure.Api.ISybevanOrderApi
        {
            /// <summary>
            /// Every method on this interface returns a raw HttpResponseMessage, so callers check
            /// the status code and read the body themselves.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            /// <inheritdoc />
            public HttpClient Client { get; }

            /// <summary>
            /// Client and builder are stored unchecked; a null fails on the first call.
            /// </summary>
            public InfrastructureApiISybevanOrderApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Client is get-only, so this assignment fixes the HttpClient, along with its base
                // address and default headers, for the instance's lifetime.
                this.Client = client;
                // The readonly builder serves all sixteen members, public and explicit.
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetStore(Infrastructure.Models.Api.Requests.GetStoreRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Store lookup sends one request model and the token.
                var arguments = new object[] { data, cancellationToken };
                // The raw response is returned as is; a non-success status does not become a typed
                // model here.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetStore", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetStoreRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetProductGroups(Infrastructure.Models.Api.SybevanOrderModel.GetProductGroupsRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Product groups and products use separate request models; each needs its own type
                // in the list.
                var arguments = new object[] { data, cancellationToken };
                // Lookup "GetProductGroups" with {GetProductGroupsRequestModel,
                // CancellationToken}; the returned HttpResponseMessage is disposable and belongs
                // to the caller.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetProductGroups", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetProductGroupsRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetProducts(Infrastructure.Models.Api.SybevanOrderModel.GetProductsRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Same two-value layout as the other order calls.
                var arguments = new object[] { data, cancellationToken };
                // Only the request model type and the name separate this lookup from
                // GetProductGroups, since both take a model and a token.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetProducts", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetProductsRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetShopTips(Infrastructure.Models.Api.SybevanOrderModel.GetShopTipsRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Tip options are fetched by a request model; the raw response is returned
                // unparsed.
                var arguments = new object[] { data, cancellationToken };
                // A non-success status does not fault this task; the caller must check
                // IsSuccessStatusCode itself.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetShopTips", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetShopTipsRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetProcessTime(Infrastructure.Models.Api.SybevanOrderModel.GetProductProcessTimeRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The method name string is GetProcessTime, while the request model is named
                // GetProductProcessTimeRequestModel; both must stay as written.
                var arguments = new object[] { data, cancellationToken };
                // Worked example: GetProcessTime(model, token) packs {model, token} and looks up
                // "GetProcessTime" with {GetProductProcessTimeRequestModel, CancellationToken}.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetProcessTime", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetProductProcessTimeRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetOrderStatus(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Same name and request model as the typed GetOrderStatus on the infrastructure
                // API, but the result here is unparsed.
                var arguments = new object[] { data, cancellationToken };
                // Callers that want a parsed status model should use the infrastructure API's
                // version; this one leaves parsing to the caller.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetOrderStatus", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> CancelOrder(Infrastructure.Models.Api.SybevanOrderModel.CancelOrderRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Cancellation is sent as a request body, not a path parameter.
                var arguments = new object[] { data, cancellationToken };
                // As with every method here, the raw response comes back even when the
                // cancellation is refused with an error status.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("CancelOrder", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.CancelOrderRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetMemberHistoryTransactions(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Same name as the typed history call on the infrastructure API; only the return
                // type differs.
                var arguments = new object[] { data, cancellationToken };
                // The caller deserialises the body itself; the infrastructure API's version of
                // this call returns a parsed list instead.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetMemberHistoryTransactions", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// The explicit interface members below duplicate the public ones; keep the pairs
            /// identical when changing either.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.GetStore(Infrastructure.Models.Api.Requests.GetStoreRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Calls made through an ISybevanOrderApi reference run this body, not the public
                // GetStore.
                var arguments = new object[] { data, cancellationToken };
                // Same lookup key as the public GetStore: the name plus {GetStoreRequestModel,
                // CancellationToken}.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetStore", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetStoreRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of GetProductGroups.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.GetProductGroups(Infrastructure.Models.Api.SybevanOrderModel.GetProductGroupsRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Model then token, in interface order.
                var arguments = new object[] { data, cancellationToken };
                // Returns the raw response without checking its status.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetProductGroups", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetProductGroupsRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of GetProducts.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.GetProducts(Infrastructure.Models.Api.SybevanOrderModel.GetProductsRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries in interface order.
                var arguments = new object[] { data, cancellationToken };
                // GetProductsRequestModel in the type list selects this method.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetProducts", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetProductsRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of GetShopTips.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.GetShopTips(Infrastructure.Models.Api.SybevanOrderModel.GetShopTipsRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Model then token.
                var arguments = new object[] { data, cancellationToken };
                // The caller reads and disposes the raw response.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetShopTips", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetShopTipsRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of GetProcessTime; the name string differs from the request
            /// model's name.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.GetProcessTime(Infrastructure.Models.Api.SybevanOrderModel.GetProductProcessTimeRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries in interface order.
                var arguments = new object[] { data, cancellationToken };
                // The lookup name is "GetProcessTime", matching the method rather than the model.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetProcessTime", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetProductProcessTimeRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of GetOrderStatus, which returns the unparsed response.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.GetOrderStatus(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // The request model is the same type the typed variant takes.
                var arguments = new object[] { data, cancellationToken };
                // A non-success status is returned, not thrown.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetOrderStatus", new Type[] { typeof(Infrastructure.Models.Api.Requests.GetOrderStatusRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of CancelOrder.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.CancelOrder(Infrastructure.Models.Api.SybevanOrderModel.CancelOrderRequestModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries: the cancel request model and the token.
                var arguments = new object[] { data, cancellationToken };
                // CancelOrderRequestModel in the type list selects this lookup.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("CancelOrder", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.CancelOrderRequestModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
            /// <summary>
            /// Explicit counterpart of GetMemberHistoryTransactions on the order interface.
            /// </summary>
            Task<HttpResponseMessage> global::Infrastructure.Api.ISybevanOrderApi.GetMemberHistoryTransactions(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel data, System.Threading.CancellationToken cancellationToken)
            {
                // Two entries in interface order.
                var arguments = new object[] { data, cancellationToken };
                // Returns the raw response; the caller parses the transaction list from its body.
                return (Task<HttpResponseMessage>) requestBuilder.BuildRestResultFuncForMethod("GetMemberHistoryTransactions", new Type[] { typeof(Infrastructure.Models.Api.SybevanOrderModel.GetTransactionHistoryModel), typeof(System.Threading.CancellationToken) } )(Client, arguments);
            }
        }
    }
}
#pragma warning restore
