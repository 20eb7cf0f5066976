/*
 * Returns order view models for a currentNumber, with force defaulting to false. It also declares
 * a void FetchOrders and an awaitable ResetAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Models.UI;

namespace Infrastructure.Services.OrdersHistory
{
    public interface IOrdersHistoryService
    {
        Task<List<OrderViewModel>> GetTransactionHistoryModel(int currentNumber, bool force = false);
        void FetchOrders();

        Task ResetAsync();
    }
}
