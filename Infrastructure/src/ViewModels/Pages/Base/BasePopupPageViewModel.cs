/*
 * Base view model for pages shown as popups: it holds the navigation and localization services,
 * routes BackCommand through the overridable OnBack, and exposes state properties (CurrentState,
 * ErrorMessage, IsBusy) for the view to bind to. StartExecuting runs an async operation in one of
 * two modes: InitData drives CurrentState through Loading to Success or Error, while LoadingData
 * shows a modal loading dialog and hides it when the operation ends. The generic subclass returns
 * a result to the page that opened the popup. That page passes a TaskCompletionSource under
 * TaskCompletionSourceKey, Initialize stores it, and SetResult or OnBack completes it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using I18NPortable;
using Infrastructure.Utils;
using Infrastructure.Utils.Constants;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace Infrastructure.ViewModels.Pages.Base
{
    /// <summary>
    /// Базовая вью модель для страниц, отображаемых как попапы
    /// </summary>
    public abstract class BasePopupPageViewModel : BindableBase, INavigationAware, IDestructible, IInitialize, IInitializeAsync
    {
        /// <summary>
        /// Ключ для передачи объекта в навигационных параметрах
        /// </summary>
        public const string TaskCompletionSourceKey = "TaskCompletionSource";

        #region Private fields

        private LayoutState _currentState;
        private string _errorMessage;
        private bool _isBusy;

        #endregion
        #region Lifecycle

        /// <inheritdoc />
        public BasePopupPageViewModel(INavigationService navigationService, II18N localization)
        {
            NavigationService = navigationService;
            Localization = localization;

            // The lambda calls the virtual OnBack, so an override in a derived class also runs
            // when the view executes BackCommand.
            BackCommand = new DelegateCommand(async () =>
            {
                await OnBack();
            });
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Инстанс навигационного сервиса
        /// </summary>
        public INavigationService NavigationService { get; }

        /// <summary>
        /// Инстанс локализатора
        /// </summary>
        public II18N Localization { get; }

        /// <summary>
        /// Команда навигации назад
        /// </summary>
        public ICommand BackCommand { get; }

        /// <summary>
        /// Текущие состояния
        /// </summary>
        public LayoutState CurrentState
        {
            get => _currentState;
            private set
            {
                // Skipping equal values means that setting the same state twice does not raise
                // PropertyChanged a second time or re-trigger the view's state transition.
                if (_currentState == value)
                {
                    return;
                }

                _currentState = value;
                OnPropertyChanged(nameof(CurrentState));
            }
        }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            private set
            {
                // Ordinal comparison treats strings as equal only if their characters match
                // exactly, so a message differing only in case or culture still raises a change.
                if (string.Equals(_errorMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Флаг занятости
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            protected set
            {
                if (_isBusy == value)
                {
                    return;
                }

                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Переход назад. При переопределении вызвать base в конце переопределенного метода
        /// </summary>
        public virtual Task OnBack()
        {
            // Overrides are expected to finish with this call, so their own work runs before the
            // page is popped.
            return NavigationService.GoBackAsync();
        }

        /// <inheritdoc />
        public virtual void Destroy()
        {
        }

        /// <inheritdoc />
        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        /// <inheritdoc />
        public virtual Task InitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <inheritdoc />
        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Запуск операции<br/>
        /// true - отобразить состояние busy / запустить в другом потоке<br />
        /// false - до завершения выполнения операции заблокировать кнопки и поля ввода
        /// </summary>
        /// <param name="funcAsync">Операция</param>
        public void StartExecuting(Func<Task> funcAsync, bool isInitData = true)
        {
            // Neither helper is awaited, so StartExecuting returns as soon as the operation
            // starts. Both helpers catch their own exceptions, so failures surface through
            // ErrorMessage rather than escaping to the caller.
            if (isInitData)
            {
                InitData(funcAsync);
            }
            else
            {
                LoadingData(funcAsync);
            }
        }

        /// <summary>
        /// Запуск операции в другом потоке
        /// </summary>
        /// <param name="funcAsync">Операция</param>
        public async Task InitData(Func<Task> funcAsync)
        {
            try
            {
                // Loading is set before the operation starts, so the view switches to its loading
                // layout while the operation runs.
                CurrentState = LayoutState.Loading;
                await funcAsync();
            }
            catch (Exception ex)
            {
                // The exception is reported to App Center Crashes, and its message is exposed for
                // the error layout. The early return skips the Success assignment below, so the
                // Error state stays in place.
                Crashes.TrackError(ex);
                ErrorMessage = ex.Message;
                CurrentState = LayoutState.Error;

                return;
            }

            CurrentState = LayoutState.Success;
        }

        /// <summary>
        /// Запуск операции до завершения ее выполнения. Доступ к полям ввода и кнопкам закрывается на время выполнения оппперации
        /// </summary>
        /// <param name="funcAsync">Операция</param>
        private async Task LoadingData(Func<Task> funcAsync)
        {
            try
            {
                // This path does not touch CurrentState. Inputs are blocked by the modal loading
                // dialog instead of by a layout switch.
                UserDialogs.Instance.ShowLoading();
                await funcAsync();

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // On failure only ErrorMessage changes and CurrentState keeps its previous value.
                // The dialog is hidden on both the failure and success paths, so it never stays on
                // screen.
                ErrorMessage = ex.Message;
                UserDialogs.Instance.HideLoading();

                return;
            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Desplay Toast message
        /// </summary>
        public void ShowToast(string message)
        {
            // Text is white on the app's primary color taken from resources, shown at the bottom
            // for the configured toast duration.
            var config = new ToastConfig(message)
            {
                MessageTextColor = Color.White,
                BackgroundColor = (Color)AppStyles.GetColorFromResources(AppConstants.ColorsConstants.PrimaryColor),
                Duration = AppConstants.DateTimeConstants.ToastDurationTime,
                Position = ToastPosition.Bottom
            };

            UserDialogs.Instance.Toast(config);
        }

        #endregion
    }

    /// <inheritdoc />
    public abstract class BasePopupPageViewModel<TParameter, TResult> : BasePopupPageViewModel
    {
        #region Private fields

        /// <summary>
        /// This source is created by the page that opened the popup, and that page awaits its Task
        /// to get the popup's result.
        /// </summary>
        private TaskCompletionSource<TResult> _taskCompletionSource;

        #endregion
        #region Lifecycle

        /// <inheritdoc />
        public BasePopupPageViewModel(INavigationService navigationService, II18N localization) : base(navigationService, localization)
        {
        }

        #endregion
        #region Public methods

        /// <inheritdoc />
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The key must match the one the caller used, TaskCompletionSourceKey, or no source is
            // picked up.
            _taskCompletionSource = parameters.GetValue<TaskCompletionSource<TResult>>(TaskCompletionSourceKey);
        }

        /// <inheritdoc />
        public override Task OnBack()
        {
            // Going back without an explicit result completes the caller's task with
            // default(TResult), for example null for a reference type, before the page is popped.
            SetResult(default(TResult));
            return base.OnBack();
        }

        /// <summary>
        /// Sets the result.
        /// </summary>
        /// <param name="result">Result.</param>
        public void SetResult(TResult result)
        {
            // TrySetResult ignores every call after the first. If SetResult(x) ran and the user
            // then goes back, the caller still receives x, not the default from OnBack.
            _taskCompletionSource.TrySetResult(result);
        }

        #endregion
    }
}
