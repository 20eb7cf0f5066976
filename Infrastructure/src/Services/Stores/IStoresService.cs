/*
 * Store lookup contract with two GetStoresAsync overloads, both with showLoader and force flags
 * that default to false. One takes a latitude, longitude and int distance, and the other takes no
 * location. Favourite selection, unselection and a void FetchStores complete it.
 */
using Infrastructure.Models.UI;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Infrastructure.Services.Stores
{
    public interface IStoresService
    {
        Task<List<StoreViewModel>> GetStoresAsync(double latitude, double longitude, int distance, bool showLoader = false,
                                       bool force = false);

        Task<List<StoreViewModel>> GetStoresAsync(bool showLoader = false, bool force = false);

        void SelectFavorite(StoreViewModel storeViewModel);

        void UnselectFavorite(StoreViewModel storeViewModel);

        void FetchStores();
    }
}
