/*
 * Loads and shows the current member's transaction history. Initialize runs a forced LoadData
 * through StartExecuting. LoadData is an override of the refresh base class, which supplies
 * _apiClient. Each completed response replaces the Transactions collection with newly mapped
 * items.
 */
using Infrastructure.Api;
using Infrastructure.Mappers;
using Infrastructure.Models.UI;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Navigation;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Infrastructure.ViewModels.Pages.Service
{
    public class TransactionHistoryPageViewModel : BaseRefreshDataViewModel
    {
        private readonly IUserService _userService;
        private ObservableCollection<TransactionViewModel> _transactions;

        public TransactionHistoryPageViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            IUserService userService) : base(navigationService, localization, apiClient)
        {
            _userService = userService;
            // Starting with an empty collection means bindings see an empty list, not null, until
            // the first response arrives.
            Transactions = new ObservableCollection<TransactionViewModel>();
        }

        public ObservableCollection<TransactionViewModel> Transactions
        {
            get => _transactions;
            set => SetProperty(ref _transactions, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            StartExecuting(OnInitAsync);
        }

        private async Task OnInitAsync()
        {
            // The first load is always forced.
            await LoadData(true);
        }

        protected override async Task LoadData(bool isForce = false)
        {
            // The request is sent with the negated force flag and a fixed key. A forced load
            // passes false for that argument, and a non-forced load passes true.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetMemberTransactions(_userService.MemberId), handlers =>
            {
                handlers.OnComplete(OnGetMemberTransactionComplete);
            }, !isForce, "TransactionHistoryKey", true);
        }

        private void OnGetMemberTransactionComplete(Models.Api.BaseModels.BaseResponseModel<System.Collections.Generic.List<Models.Api.Responses.TransactionResponseModel>> response)
        {
            var items = HistoryMapper.MapToTransactionHistoryItemViewModelCollection(response.Data);

            // The whole collection is replaced rather than appended to, so a reload does not
            // duplicate entries.
            Transactions = new ObservableCollection<TransactionViewModel>(items);
        }
    }
}
