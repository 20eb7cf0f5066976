/*
 * Key-based store: Get and Add read and write any type under a string key, and UpdateList edits a
 * list kept under a key. Clear drops one key and ClearAll drops everything. Helper methods remove
 * a stored credit card or store entry and track favourite products per store id.
 */
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Models.UI.Products;

namespace Infrastructure.Services.Cache
{
    public interface ICacheService
    {
        void Initialize();

        T Get<T>(string key);

        void Add<T>(string key, T data);

        void UpdateList<T>(string key, T item, bool isAddItem);

        void RemoveCreditCardFromCache(CreditCardViewModel item);

        void RemoveStoreFromCache(StoreViewModel item);

        void AddFavoriteProductFromCache(ProductViewModel product, long storeId);

        void RemoveFavoriteProductFromCache(ProductViewModel product, long storeId);

        bool IsProductIsFavorite(ProductViewModel product, long storeId);

        void Clear(string key);

        void ClearAll();
    }
}
