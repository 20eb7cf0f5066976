/*
 * Stores app data in MonkeyCache's file-backed Barrel under string keys. Initialize must run
 * before any other call, because Barrel needs its ApplicationId set before Barrel.Current is used.
 * Get treats every read error as a cache miss, and it also deletes entries that fail to
 * deserialize. The list helpers read the whole list, change it in memory and write it back through
 * Add, which resets the seven-day expiry. Favourite products sit under one key as a list of
 * (storeId, products) tuples, and a missing store shows up as the default tuple.
 */
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Services.Cache
{
    public class CacheService : ICacheService
    {
        /// <summary>
        /// The expiry is in days; every Add, including each list rewrite, restarts the seven days
        /// from the moment of writing.
        /// </summary>
        private const int ExpireIn = 7;

        public void Initialize()
        {
            Barrel.ApplicationId = Xamarin.Essentials.AppInfo.PackageName;
        }

        public T Get<T>(string key)
        {
            try
            {
                return Barrel.Current.Get<T>(key);
            }
            catch (JsonSerializationException)
            {
                // An entry that no longer deserializes as T is deleted, so later reads do not fail
                // on it again.
                Barrel.Current.Empty(key);
                return default;
            }
            catch (Exception)
            {
                // Any other failure reads as a miss, so callers cannot tell a failed read from an
                // absent key.
                return default;
            }
        }

        public void Add<T>(string key, T data)
        {
            Barrel.Current.Add(key, data, expireIn: TimeSpan.FromDays(ExpireIn));
        }

        public void UpdateList<T>(string key, T item, bool isAddItem)
        {
            // A missing or unreadable list starts out empty, so the first add creates it.
            var list = Get<List<T>>(key);

            if (list is null)
            {
                list = new List<T>();
            }
            
            if (isAddItem)
            {
                list.Add(item);
            }
            else
            {
                // List.Remove uses T's equality and drops only the first matching element.
                list.Remove(item);
            }

            Add(key, list);
        }

        public void RemoveCreditCardFromCache(Models.UI.Cards.CreditCardViewModel card)
        {
            List<Models.UI.Cards.CreditCardViewModel> cardsInCache = Get<List<Models.UI.Cards.CreditCardViewModel>>("CreditCardsKey") ?? new List<Models.UI.Cards.CreditCardViewModel>();
            // Cards match by Number; if none matches, cardFromCache is null, Remove(null) changes
            // nothing and the unchanged list is written back.
            Models.UI.Cards.CreditCardViewModel cardFromCache = cardsInCache.FirstOrDefault(item => item.Number.Equals(card.Number));
            cardsInCache.Remove(cardFromCache);

            Add("CreditCardsKey", cardsInCache);
        }

        public void RemoveStoreFromCache(StoreViewModel store)
        {
            List<long> favouriteStores = Get<List<long>>("FavouriteStoresKey") ?? new List<long>();

            long storeId = favouriteStores.FirstOrDefault(id => id == store.Id);

            favouriteStores.Remove(storeId);

            // The list is rewritten even when nothing was removed, which refreshes its expiry.
            Add("FavouriteStoresKey", favouriteStores);
        }

        public bool IsProductIsFavorite(ProductViewModel product, long storeId)
        {
            var key = "FavouriteProductsKey";

            var favouriteProductsPerStore = Get<List<(long, List<ProductViewModel>)>>(key) ?? new List<(long, List<ProductViewModel>)>();

            var favouriteProducts = favouriteProductsPerStore.FirstOrDefault(item => item.Item1 == storeId);

            var (storeKey, products) = favouriteProducts;

            // FirstOrDefault on a list of value tuples returns (0, null) when no store matches.
            // That pair is taken to mean the store has no entry.
            if ((storeKey == 0) && (products == null))
            {
                return false;
            }

            return favouriteProducts.Item2.Any(item => item.Id == product.Id);
        }

        public void AddFavoriteProductFromCache(ProductViewModel product, long storeId)
        {
            var key = "FavouriteProductsKey";

            var favouriteProductsPerStore = Get<List<(long, List<ProductViewModel>)>>(key) ?? new List<(long, List<ProductViewModel>)>();

            var favouriteProducts = favouriteProductsPerStore.FirstOrDefault(item => item.Item1 == storeId);

            var (storeKey, products) = favouriteProducts;

            if ((storeKey == 0) && (products == null))
            {
                // The first favourite for a store creates that store's tuple with a one-item list.
                favouriteProducts = new ValueTuple<long, List<ProductViewModel>>(storeId, new List<ProductViewModel> { product });
                favouriteProductsPerStore.Add(favouriteProducts);
                Add(key, favouriteProductsPerStore);
                return;
            }
            
            // Item2 is the same list object that is held in favouriteProductsPerStore. Changing it
            // updates the outer list before the write, and removing by Id before adding keeps one
            // copy per Id, with the newest version last.
            favouriteProducts.Item2.RemoveAll(item => item.Id.Equals(product.Id));
            favouriteProducts.Item2.Add(product);
            Add(key, favouriteProductsPerStore);
        }

        public void RemoveFavoriteProductFromCache(ProductViewModel product, long storeId)
        {
            var key = "FavouriteProductsKey";

            var favouriteProductsPerStore = Get<List<(long, List<ProductViewModel>)>>(key) ?? new List<(long, List<ProductViewModel>)>();

            var favouriteProducts = favouriteProductsPerStore.FirstOrDefault(item => item.Item1 == storeId);

            var (storeKey, products) = favouriteProducts;

            if ((storeKey == 0) && (products == null))
            {
                return;
            }

            // The store's tuple stays in the list even if its product list becomes empty.
            favouriteProducts.Item2.RemoveAll(item => item.Id.Equals(product.Id));
            Add(key, favouriteProductsPerStore);
        }

        public void Clear(string key)
        {
            Barrel.Current.Empty(key);
        }

        public void ClearAll()
        {
            Barrel.Current.EmptyAll();
        }
    }
}
