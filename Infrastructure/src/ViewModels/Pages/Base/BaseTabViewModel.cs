/*
 * Base for tab view models that load their data lazily the first time the tab becomes active.
 * Setting IsActive to true raises IsActiveChanged, and the constructor's handler calls
 * OnTabIsActive. That method starts OnInitAsync through StartExecuting, so the state layout shows
 * loading. IsDataInitialize turns true only after LoadData(true) finishes, so later activations
 * skip reloading.
 */
using System;
using System.Threading.Tasks;
using I18NPortable;
using Infrastructure.Api;
using Prism;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Base
{
    /// <summary>
    /// Базовый класс ViewModel для тап страниц
    /// </summary>
    public abstract class BaseTabViewModel : BaseRefreshDataViewModel, IActiveAware
    {
        public event EventHandler IsActiveChanged;

        #region Private fields

        private bool _isDataInitialize;
        private bool _isActive;

        #endregion
        #region Lifecycle

        /// <inheritdoc />
        public BaseTabViewModel(INavigationService navigationService, II18N localization, IApiClient apiClient)
            : base(navigationService, localization, apiClient)
        {
            // The tab subscribes to its own event, so activation logic runs in OnTabIsActive
            // regardless of who else listens.
            IsActiveChanged += (_, _) => OnTabIsActive();
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Флаг того, что данные страницы проинициализированы
        /// </summary>
        public bool IsDataInitialize
        {
            get => _isDataInitialize;
            private set
            {
                if (_isDataInitialize == value)
                {
                    return;
                }

                _isDataInitialize = value;
                OnPropertyChanged(nameof(IsDataInitialize));
            }
        }

        /// <summary>
        /// Флаг того, что страница отображена на экране
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                {
                    return;
                }

                // SetProperty runs the callback only when the value changes, and
                // RaiseIsActiveChanged passes on only the transition to true, so leaving a tab
                // triggers nothing.
                SetProperty(ref _isActive, value, () => RaiseIsActiveChanged(value));
            }
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Вызывает событие смены состояния только при переходе в активное состояние
        /// </summary>
        /// <param name="isActive">Новое состояние</param>
        protected virtual void RaiseIsActiveChanged(bool isActive)
        {
            if (isActive)
            {
                IsActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Произошла активация вкладки
        /// </summary>
        public virtual void OnTabIsActive()
        {
            // If LoadData throws, InitData catches the exception before IsDataInitialize is set.
            // The flag stays false, and the next activation tries again.
            if (!IsDataInitialize)
            {
                StartExecuting(OnInitAsync);
            }
        }

        private async Task OnInitAsync()
        {
            await LoadData(true);
            // The flag is set after the await, so a load that is still running does not count as
            // initialized.
            IsDataInitialize = true;
        }

        #endregion
    }
}
