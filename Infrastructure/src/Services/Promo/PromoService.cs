/*
 * Fetches the promotions for one store and maps them to view models. It returns an empty list when
 * no response arrives or the response is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI;

namespace Infrastructure.Services.Promo
{
    public class PromoService : IPromoService
    {
        private readonly IApiClient _apiClient;

        public PromoService(
            IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        public async Task<IEnumerable<PromoViewModel>> GetPromosAsync(long storeId, bool showLoader = false)
        {
            List<PromoViewModel> promosResult = new List<PromoViewModel>();

            // The store id is narrowed to int for the request's ShopId.
            GetPromosRequestModel requestData = new GetPromosRequestModel
            {
                ShopId = (int)storeId
            };

            // promosResult is reassigned inside the completion handler and read only after the
            // awaited request has returned.
            await _apiClient.ExecuteRequest(
                 () => _apiClient.SybevanInfrastructureApi.GetPromotions(requestData),
                handlers =>
                {
                    handlers.OnComplete((List<PromoResponseModel> response) =>
                    {
                        promosResult = response?.MapToPromoViewModelCollection().ToList() ?? new List<PromoViewModel>();
                    });
                },
                isShowLoader: false, isBaseResponse: false);

            return promosResult;
        }
    }
}
