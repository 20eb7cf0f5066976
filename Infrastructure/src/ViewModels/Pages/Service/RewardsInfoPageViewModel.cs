/*
 * Backs the rewards page: it shows the member's points balance, the reward tiers and the
 * redemption history grouped by month. Initialize reads the balance from the user service and then
 * starts OnInitAsync. That method makes two API calls in sequence for the current member. Each
 * completion handler maps its response and replaces one bound collection wholesale.
 */
using System.Windows.Input;
using Infrastructure.Api;
using Infrastructure.Mappers;
using Infrastructure.Models.UI.Rewards;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using I18NPortable;

namespace Infrastructure.ViewModels.Pages.Service
{
    public class RewardsInfoPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;

        /// <summary>
        /// This backs SelectedViewModelIndex, which the constructor sets to 0.
        /// </summary>
        private int _selectedModelIndex;
        private decimal _pointsBalance;
        private ObservableCollection<RewardTierModel> _tiers;
        private ObservableCollection<RewardsRedemptionGroupModel> _rewardsRedemptionItems;

        public RewardsInfoPageViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            IUserService userService) : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _userService = userService;

            HelpCommand = new DelegateCommand(OnHelp);

            SelectedViewModelIndex = 0;
        }

        public int SelectedViewModelIndex
        {
            get => _selectedModelIndex;
            set => SetProperty(ref _selectedModelIndex, value);
        }

        public ICommand HelpCommand { get; }

        public static string PageName { get; } = "RewardsInfoPage";

        public decimal PointsBalance
        {
            get => _pointsBalance;
            set => SetProperty(ref _pointsBalance, value);
        }

        public ObservableCollection<RewardTierModel> Tiers
        {
            get => _tiers;
            set => SetProperty(ref _tiers, value);
        }

        public ObservableCollection<RewardsRedemptionGroupModel> RewardsRedemptionItems
        {
            get => _rewardsRedemptionItems;
            set => SetProperty(ref _rewardsRedemptionItems, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The balance comes from the user service already in memory, so it shows before either
            // API call finishes.
            PointsBalance = _userService.RewardPoints;

            StartExecuting(OnInitAsync);
        }

        private async Task OnInitAsync()
        {
            // The tier request is awaited before the history request starts, so the two calls run
            // one after the other, not in parallel.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetMemberRewards(_userService.MemberId), handlers =>
            {
                handlers.OnComplete(OnGetMemberRewardsComplete);
            });

            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetRewardsHistory(_userService.MemberId), handlers =>
            {
                handlers.OnComplete(OnGetRewardRedemptionHistoryComplete);
            });
        }

        private void OnGetMemberRewardsComplete(Models.Api.Responses.BaseRewardsResponseModel<System.Collections.Generic.List<Models.Api.Responses.RewardsTierResponseModel>> response)
        {
            // The mapped tiers replace the previous collection rather than being merged into it.
            Tiers = new ObservableCollection<RewardTierModel>(RewardMapper.MapToRewardTierModelCollection(response.Data));
        }

        private void OnGetRewardRedemptionHistoryComplete(Models.Api.BaseModels.BaseResponseModel<System.Collections.Generic.List<Models.Api.Responses.RewardRedemptionHistoryResponseModel>> response)
        {
            // Redemptions are grouped on the month name and the year as formatted strings. The
            // "MMMM" month name follows the current culture. Groups keep the order in which their
            // first item appears in the mapped data.
            var groupRedemptionModel = RewardMapper.MapToRewardsRedemtionModelCollection(response.Data)
                .ToList()
                .GroupBy(x => new
                {
                    Month = x.Date.ToString("MMMM"),
                    Year = x.Date.ToString("yyyy")
                });

            // The groups are built in a local collection first, so the bound property changes
            // once, after every group is complete.
            var rewardGroupCollection = new ObservableCollection<RewardsRedemptionGroupModel>();
            foreach (var model in groupRedemptionModel)
            {
                // The group label is the month name and the year joined by a space.
                var rewardGroupModel = new RewardsRedemptionGroupModel($"{model.Key.Month} {model.Key.Year}");

                foreach (var redemption in model)
                {
                    // A group's total is the sum of its items. For example, two redemptions in the
                    // same month and year with 50 and 30 points produce one group with
                    // PointsRedeemed of 80 and two entries in Rewards.
                    rewardGroupModel.PointsRedeemed += redemption.PointsRedeemed;
                    rewardGroupModel.Rewards.Add(
                        new RewardsRedemptionModel(redemption.Date, redemption.PointsRedeemed));
                }

                rewardGroupCollection.Add(rewardGroupModel);
            }

            RewardsRedemptionItems = new ObservableCollection<RewardsRedemptionGroupModel>(rewardGroupCollection);
        }

        private void OnHelp()
        {
        }
    }
}
