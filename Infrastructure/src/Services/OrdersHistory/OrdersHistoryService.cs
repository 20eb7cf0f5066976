/*
 * Loads a signed-in member's order history one page at a time, adds each order's store address and
 * keeps the result in the cache under one key. Callers share one held task, so overlapping calls
 * get the same request. The order request and the store lookup run together. ResetAsync clears the
 * cache and drops the held task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.UI;
using Infrastructure.Services.Cache;
using Infrastructure.Services.Stores;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;

namespace Infrastructure.Services.OrdersHistory
{
    public class OrdersHistoryService : IOrdersHistoryService
    {
        private readonly IUserService _userService;
        private readonly IApiClient _apiClient;
        private readonly IStoresService _storesService;
        private readonly ICacheService _cacheService;

        private const int PageSize = 25;

        /// <summary>
        /// The fetch that is running or last finished; it is replaced only once finished, by
        /// FetchOrders, or cleared by ResetAsync.
        /// </summary>
        private Task<List<OrderViewModel>> _getTransactionHistoryTask;
        
        private GetTransactionHistoryModel _filter;
        
        public OrdersHistoryService(IUserService userService, IApiClient apiClient, IStoresService storesService, ICacheService cacheService)
        {
            _userService = userService;
            _apiClient = apiClient;
            _storesService = storesService;
            _cacheService = cacheService;
        }

        public Task<List<OrderViewModel>> GetTransactionHistoryModel(int currentNumber, bool force)
        {
            // While a fetch is running, every caller gets that task, even with a different
            // currentNumber or force value.
            if (_getTransactionHistoryTask == null || _getTransactionHistoryTask.IsCompleted)
            {
                _getTransactionHistoryTask = GetTransactionHistory(currentNumber, force);
            }

            return _getTransactionHistoryTask;
        }

        public void FetchOrders()
        {
            // Always starts a new forced fetch of the first page, replacing the held task without
            // waiting for it.
            _getTransactionHistoryTask = GetTransactionHistory(0, true);
        }

        public async Task ResetAsync()
        {
            _cacheService.Clear(AppConstants.CacheConstants.OrdersHistoryKey);
            
            if (_getTransactionHistoryTask != null)
            {
                if (_getTransactionHistoryTask.IsCompleted)
                {
                    _getTransactionHistoryTask = null;
                }
                else
                {
                    // The running fetch writes its list to the cache when it finishes, so the
                    // cache is cleared again after awaiting it.
                    await _getTransactionHistoryTask;
                    _getTransactionHistoryTask = null;
                    _cacheService.Clear(AppConstants.CacheConstants.OrdersHistoryKey);
                }
            }
        }

        private async Task<List<OrderViewModel>> GetTransactionHistory(int currentNumber, bool force)
        {
            List<OrderViewModel> cachedOrders = _cacheService.Get<List<OrderViewModel>>(AppConstants.CacheConstants.OrdersHistoryKey);

            // The cache holds one list under a single key, so without force it is returned
            // whatever page is asked for.
            if (!force && cachedOrders != null)
            {
                return cachedOrders;
            }
            // Only page starts are fetched: 50 gives page 50 / 25 + 1 = 3, while 30 leaves a
            // remainder of 5 and returns an empty list.
            if (currentNumber != 0 && currentNumber % PageSize != 0)
            {
                return new List<OrderViewModel>();
            }

            if (_userService.MemberId == 0 || _userService.IsGuest)
            {
                return new List<OrderViewModel>();
            }
            _cacheService.Clear(AppConstants.CacheConstants.OrdersHistoryKey);

            _filter = new GetTransactionHistoryModel()
            {
                PageSize = PageSize,
                CurrentPage = (currentNumber / PageSize) + 1,
                MemberId = _userService.MemberId,
            };
            
            List<OrderViewModel> result = new List<OrderViewModel>();
            
            // The request is not awaited here, so it runs alongside the store lookup; the handler
            // fills result when a response arrives, and a null response leaves it empty.
            Task sybevanTask = _apiClient.ExecuteRequest(
                 () => _apiClient.SybevanInfrastructureApi.GetMemberHistoryTransactions(_filter),
                handlers =>
                {
                    handlers.OnComplete((List<TransactionHistoryResponseModel> response) =>
                    {
                        result.Clear();
                        
                        if (response == null)
                        {
                            return;
                        }

                        foreach (TransactionHistoryResponseModel responseModel in response)
                        {   
                            OrderViewModel viewModel = responseModel.MapToOrderViewModel();
                            result.Add(viewModel);
                        }
                    });
                }, isShowLoader: false, isBaseResponse: false);
            
            Task<List<StoreViewModel>> getStoresTask = _storesService.GetStoresAsync(false);
            
            await Task.WhenAll(sybevanTask, getStoresTask);

            foreach (OrderViewModel orderViewModel in result)
            {
                // The stores come from the last search held by the stores service; an Id with no
                // matching store leaves the address null.
                orderViewModel.Store.Address = getStoresTask.Result.Where(store => store.Id == orderViewModel.Store.Id)
                                                                   .Select(store => store.Address).FirstOrDefault();
            }

            // Whatever was gathered is cached, including an empty list when no response filled it.
            _cacheService.Add(AppConstants.CacheConstants.OrdersHistoryKey, result);

            return result;
        }
    }
}
