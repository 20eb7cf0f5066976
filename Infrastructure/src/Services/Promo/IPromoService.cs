/*
 * Loads promotions for one store id; showLoader defaults to false.
 */
using Infrastructure.Models.UI;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Infrastructure.Services.Promo
{
    public interface IPromoService
    {
        Task<IEnumerable<PromoViewModel>> GetPromosAsync(long storeId, bool showLoader = false);
    }
}
