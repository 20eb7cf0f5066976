/*
 * Declares the form-encoded patron web service calls for reward information, gift card payment and
 * point re-upload, each returning the raw HttpResponseMessage for the caller to parse.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Models.Api.Requests;
using Refit;

namespace Infrastructure.Api
{
    [Headers("Content-Type: application/x-www-form-urlencoded")]
    public interface ISybevanPatronWebServiceApi
    {
        [Post("/preferredPatronWebservice.asmx/getRewardInformation")]
        Task<HttpResponseMessage> GetRewardInformation([Body(BodySerializationMethod.UrlEncoded)]
                                                       DataRequestModel data,
                                                       CancellationToken cancellationToken = default);

        [Post("/preferredPatronWebservice.asmx/payByCard")]
        Task<HttpResponseMessage> PayByGiftCard([Body(BodySerializationMethod.UrlEncoded)]
                                                PayByGiftCardDto data,
                                                CancellationToken cancellationToken = default);

        /// <summary>
        /// The body is typed object, so the compiler does not fix which fields are sent.
        /// </summary>
        [Post("/preferredPatronWebservice.asmx/reuploadPoints")]
        Task<HttpResponseMessage> ReUploadCustomerPoints([Body(BodySerializationMethod.UrlEncoded)]
                                                     object data,
                                                     CancellationToken cancellationToken = default);
    }
}
