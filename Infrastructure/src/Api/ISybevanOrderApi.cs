/*
 * Declares the form-encoded web service client for shops, product groups, products, tips,
 * processing times, order status, cancellation and member history. Each call posts its request
 * model with BodySerializationMethod.UrlEncoded, which Refit turns into key=value pairs taken from
 * the model's properties. The interface header labels every request as form data. Every call
 * returns the raw HttpResponseMessage, so the caller reads and parses the reply body, which is the
 * shape IApiClient's HttpResponseMessage overload accepts.
 */
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.SybevanOrderModel;
using Refit;
using System.Net.Http;

namespace Infrastructure.Api
{
    [Headers("Content-Type: application/x-www-form-urlencoded")]
    public interface ISybevanOrderApi
    {
        [Post("/onlineOrderWebService.asmx/getShop")]
        Task<HttpResponseMessage> GetStore([Body(BodySerializationMethod.UrlEncoded)]
                                 GetStoreRequestModel data,
                                 CancellationToken cancellationToken = default);

        [Post("/onlineOrderWebService.asmx/getArticleGroups")]
        Task<HttpResponseMessage> GetProductGroups([Body(BodySerializationMethod.UrlEncoded)]
                                         GetProductGroupsRequestModel data,
                                         CancellationToken cancellationToken = default);

        [Post("/onlineOrderWebService.asmx/getOnlineOrderProduction ")]
        Task<HttpResponseMessage> GetProducts([Body(BodySerializationMethod.UrlEncoded)]
                                    GetProductsRequestModel data,
                                    CancellationToken cancellationToken = default);

        [Post("/onlineOrderWebService.asmx/getShopTips")]
        Task<HttpResponseMessage> GetShopTips([Body(BodySerializationMethod.UrlEncoded)]
                                    GetShopTipsRequestModel data,
                                    CancellationToken cancellationToken = default);

        [Post("/onlineOrderWebService.asmx/getProductTime")]
        Task<HttpResponseMessage> GetProcessTime([Body(BodySerializationMethod.UrlEncoded)]
                                       GetProductProcessTimeRequestModel data,
                                       CancellationToken cancellationToken = default);

        /// <summary>
        /// Same endpoint name and request model as the JSON GetOrderStatus in
        /// ISybevanInfrastructureApi, but this one returns the raw response.
        /// </summary>
        [Post("/onlineOrderWebService.asmx/getTransStatus")]
        Task<HttpResponseMessage> GetOrderStatus([Body(BodySerializationMethod.UrlEncoded)]
                                       GetOrderStatusRequestModel data,
                                       CancellationToken cancellationToken = default);

        [Post("/onlineOrderWebService.asmx/cancelOrder")]
        Task<HttpResponseMessage> CancelOrder([Body(BodySerializationMethod.UrlEncoded)]
                                    CancelOrderRequestModel data,
                                    CancellationToken cancellationToken = default);

        /// <summary>
        /// Form-encoded twin of the JSON GetMemberHistoryTransactions, taking the same
        /// GetTransactionHistoryModel.
        /// </summary>
        [Post("/onlineOrderWebService.asmx/getMemberHistoryTrans")]
        Task<HttpResponseMessage> GetMemberHistoryTransactions([Body(BodySerializationMethod.UrlEncoded)]
                                             GetTransactionHistoryModel data,
                                             CancellationToken cancellationToken = default);
    }
}
