/*
 * Declares the single payment call, which posts a CloverPayRequestModel to an .aspx page and
 * deserializes the reply into CloverPayResponseModel.
 */
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Refit;
using ApiModels = Infrastructure.Models.Api;

namespace Infrastructure.Api
{
    [Headers("Content-Type: application/x-www-form-urlencoded")]
    public interface ISybevanPaymentApi
    {
        [Post("/CloverInteraction_Pay.aspx")]
        Task<CloverPayResponseModel> CloverPay([Body(BodySerializationMethod.Serialized)]
                        CloverPayRequestModel data,
                        CancellationToken cancellationToken = default);
    }
}
