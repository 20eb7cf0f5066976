/*
 * Lets the user claim points for a purchase by scanning a receipt code. InitializeAsync loads the
 * store list once into _cashedStores and fills StoresNames behind a localized prompt entry.
 * SubmitCommand receives the scan, copies its JSON fields into the bound properties and looks the
 * store back up by name. When till, order and amount are present, it sends them with the member id
 * to the points request. A zero reply opens the success page; any other reply, an internal error
 * or missing fields open the error popup, and SubmitAsync relies on InitializeAsync having filled
 * _cashedStores first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using I18NPortable;
using Newtonsoft.Json.Linq;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.UI;
using Infrastructure.Services.Stores;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups.Shared;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Service
{
    public class ClaimPointsPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly IStoresService _storesService;
        private readonly IUserService _userService;
        /// <summary>
        /// Filled in InitializeAsync; SubmitAsync uses it twice, first to turn the scanned shop id
        /// into a name, then to turn SelectedStoreName back into an id.
        /// </summary>
        private List<StoreViewModel> _cashedStores;
        /// <summary>
        /// The keys of the scanned receipt code (a JSON object) that fill the store, till, order
        /// number and amount.
        /// </summary>
        private const string ShopIdKey = "shop_id";
        private const string TillIdKey = "tillID";
        private const string TransactionNumberKey = "trans_num";
        private const string TotalAmountKey = "total_amount";
        /// <summary>
        /// Backing fields for the bound properties below; each setter skips the change event when
        /// the value is unchanged, comparing strings ordinally.
        /// </summary>
        private DateTime _transactionDate;
        private string _tillNumber;
        private string _transactionValue;
        private string _orderNumber;
        private string _selectedStoreName;
        private ObservableCollection<string> _storesName;
        public static string PageName { get; } = "ClaimPointsPage";
        [SuppressMessage("Usage", "CA2213:Disposable fields should be disposed", Justification = "False positive")]
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "False positive")]
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public ClaimPointsPageViewModel(INavigationService navigationService, II18N localization, IApiClient apiClient,
            IStoresService storesService, IUserService userService)
            : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _storesService = storesService;
            _userService = userService;
            // The command is typed on the scanner result, so the view must pass a ZXing.Result as
            // its parameter.
            SubmitCommand = new DelegateCommand<ZXing.Result>(SubmitAsync);
            // Defaults to the current time; SubmitAsync does not send it with the request.
            TransactionDate = DateTime.Now;
            StoresNames = new ObservableCollection<string>();
        }

        public ICommand SubmitCommand { get; }

        public DateTime TransactionDate
        {
            get => _transactionDate;
            set
            {
                if (Equals(_transactionDate, value))
                {
                    return;
                }
                _transactionDate = value;
                OnPropertyChanged(nameof(TransactionDate));
            }
        }

        public string TillNumber
        {
            get => _tillNumber;
            set
            {
                if (string.Equals(_tillNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _tillNumber = value;
                OnPropertyChanged(nameof(TillNumber));
            }
        }

        public string TransactionValue
        {
            get => _transactionValue;
            set
            {
                if (string.Equals(_transactionValue, value, StringComparison.Ordinal))
                {
                    return;
                }
                _transactionValue = value;
                OnPropertyChanged(nameof(TransactionValue));
            }
        }

        public string OrderNumber
        {
            get => _orderNumber;
            set
            {
                if (string.Equals(_orderNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _orderNumber = value;
                OnPropertyChanged(nameof(OrderNumber));
            }
        }

        public string SelectedStoreName
        {
            get => _selectedStoreName;
            set
            {
                if (string.Equals(_selectedStoreName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedStoreName = value;
                OnPropertyChanged(nameof(SelectedStoreName));
            }
        }

        public ObservableCollection<string> StoresNames
        {
            get => _storesName;
            set
            {
                if (Equals(_storesName, value))
                {
                    return;
                }
                _storesName = value;
                OnPropertyChanged(nameof(StoresNames));
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);
            // Zero coordinates and a zero distance list every store; the two false flags are passed
            // as given.
            _cashedStores = await _storesService.GetStoresAsync(0d, 0d, 0, false, false);
            // Names keep the order the service returned, shifted one place by the prompt inserted
            // next.
            StoresNames = new ObservableCollection<string>(_cashedStores.Select(store => store.Name));
            // The prompt at index 0 is selected first; it matches no store name, so submitting
            // while it is selected sends -1 as the shop id.
            StoresNames.Insert(0, Localization[@"select_store"]);
            SelectedStoreName = StoresNames[0];
        }

        private async void SubmitAsync(ZXing.Result scan)
        {
            // A code that is no JSON object leaves the fields empty, and the check below shows the error popup.
            JObject receipt;
            // Example: {"shop_id":"12","tillID":"3","trans_num":"881","total_amount":"9.50"} fills
            // all four fields, while any key absent from the object reads as null below; a null
            // scan parses as empty text.
            try { receipt = JObject.Parse(scan?.Text ?? ""); } catch (Newtonsoft.Json.JsonReaderException) { receipt = new JObject(); }
            // A missing shop id, or one matching no cached store, sets SelectedStoreName to null;
            // the name lookup below then finds nothing and the shop id becomes -1.
            SelectedStoreName = _cashedStores?.FirstOrDefault(cashedStore => cashedStore.Id.ToString() == (string)receipt[ShopIdKey])?.Name;
            TillNumber = (string)receipt[TillIdKey];
            OrderNumber = (string)receipt[TransactionNumberKey];
            TransactionValue = (string)receipt[TotalAmountKey];
            var store = _cashedStores.FirstOrDefault(cashedStore => cashedStore.Name == SelectedStoreName);
            var shopId = store?.Id.ToString() ?? "-1";
            // Only the sent copies are trimmed; the bound properties keep the scanned text as it
            // was. A value of only spaces trims to empty and fails the check below.
            var tillId = TillNumber?.Trim();
            var transactionNumber = OrderNumber?.Trim();
            var totalAmount = TransactionValue?.Trim();
            // shopId falls back to -1 rather than null, so only a missing till, order or amount
            // stops the request here.
            if (string.IsNullOrEmpty(shopId) || string.IsNullOrEmpty(tillId) || string.IsNullOrEmpty(transactionNumber) || string.IsNullOrEmpty(totalAmount))
            {
                await NavigationService.NavigateWithoutResult(SomethingWentWrongPopupViewModel.PageName);
                return;
            }
            // The anonymous object takes its property names from MemberId and the four local
            // variables, so renaming those locals changes the object's property names.
            await _apiClient.ExecuteRequest<int>(() => _apiClient.SybevanPatronWebServiceApi.ReUploadCustomerPoints(new
                { _userService.MemberId, shopId, tillId, transactionNumber, totalAmount }), handlers =>
            {
                handlers.OnComplete(async response =>
                    {
                        // Zero is read as success; any other integer the service returns goes to
                        // the error popup.
                        if (response == 0)
                        {
                            // The ../ prefix navigates back from this page before opening the
                            // success page, so the success page takes its place in the stack.
                            await NavigationService.NavigateAsync($@"../{ClaimPointsSuccessPageViewModel.PageName}");
                        }
                        else
                        {
                            await NavigationService.NavigateWithoutResult(SomethingWentWrongPopupViewModel.PageName);
                        }
                    })
                    .OnInternalError(async _ =>
                    {
                        await NavigationService.NavigateWithoutResult(SomethingWentWrongPopupViewModel.PageName);
                    });
            });
        }
    }
}
