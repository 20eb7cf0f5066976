using System.Threading.Tasks;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.Api;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Base
{
    /// <summary>
    /// Базовая вью модель для страниц, которые отображают информацию с сервера
    /// </summary>
    public abstract class BaseRefreshDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Экземпляр ApiClient
        /// </summary>
        protected readonly IApiClient _apiClient;

        #region Private fields

        private ICommand _refreshCommand;
        private bool _isDataInit;
        private bool _isRefreshing;

        #endregion
        #region Lifecycle

        /// <inheritdoc />
        public BaseRefreshDataViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient)
            : base(navigationService, localization)
        {
            _apiClient = apiClient;
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Команда обновления данных по обратной связи с пользователя
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                // Created on first use and reused afterwards.
                return _refreshCommand ?? (_refreshCommand = new DelegateCommand(OnRefresh));
            }
        }

        /// <summary>
        /// Данные загружены
        /// </summary>
        public bool IsDataInit
        {
            get => _isDataInit;
            set
            {
                if (_isDataInit == value)
                {
                    return;
                }

                _isDataInit = value;
                OnPropertyChanged(nameof(IsDataInit));
            }
        }

        /// <summary>
        /// Данные обновляются
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }

                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        #endregion
        #region Protected methods

        /// <summary>
        /// Обновление данных по обратной свуязи с пользователя
        /// </summary>
        protected virtual async void OnRefresh()
        {
            try
            {
                // The flag is cleared in finally so the refresh indicator stops even when loading
                // throws.
                IsRefreshing = true;
                // A manual refresh always forces reload and skips cached data.
                await LoadData(isForce: true);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Проинициализировать данные при создании вьюхи
        /// </summary>
        /// <returns></returns>
        protected virtual Task InitData()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Загрузить данные
        /// </summary>
        /// <param name="isForce">Обновить данные независимо от того, были ли они обновлены</param>
        protected virtual Task LoadData(bool isForce = false)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
