/*
 * Shared base for page view models that connects them to Prism's navigation and lifecycle
 * callbacks, with empty defaults for subclasses to override. It holds the navigation service,
 * localization, the Acr dialog singleton and a CompositeDisposable that Destroy disposes.
 * StartExecuting runs async work either with page-state tracking through CurrentState and
 * ErrorMessage or behind a loading indicator, and both modes report exceptions to App Center
 * Crashes. The back, sign-up and login commands are built here, so every derived view model has
 * them to bind.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using I18NPortable;
using Infrastructure.Utils;
using Infrastructure.Utils.Constants;
using Prism.AppModel;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Commands;
using Acr.UserDialogs;
using Infrastructure.ViewModels.Pages.Auth;
using Microsoft.AppCenter.Crashes;

namespace Infrastructure.ViewModels.Pages.Base
{
    public abstract class BaseViewModel : BindableBase, IInitialize, IInitializeAsync, INavigationAware, IConfirmNavigationAsync, IDestructible, IApplicationLifecycleAware, IPageLifecycleAware
    {
        private LayoutState _currentState;
        public INavigationService NavigationService { get; }
        public II18N Localization { get; }
        /// <summary>
        /// Subclasses add their subscriptions here, and Destroy disposes all of them together.
        /// </summary>
        public CompositeDisposable Disposable { get; } = new CompositeDisposable();
        protected IUserDialogs UserDialogs { get; }
        private string _errorMessage;
        protected BaseViewModel(INavigationService navigationService, II18N localization)
        {
            NavigationService = navigationService;
            Localization = localization;
            // Taken from the library's static instance rather than injected through the
            // constructor.
            UserDialogs = Acr.UserDialogs.UserDialogs.Instance;

            // Goes through the virtual OnBack, so a page can change what back does without
            // replacing the command.
            BackCommand = new DelegateCommand(async () => { await OnBack(); });
            SignUpCommand = new AsyncCommand(SignUpAsync);
            LoginCommand = new AsyncCommand(LoginAsync);
        }
        public ICommand BackCommand { get; }
        public ICommand SignUpCommand { get; }
        public ICommand LoginCommand { get; }
        #region -- Public properties --

        /// <summary>
        /// Set only by InitData: Loading while the work runs, then Success or Error.
        /// </summary>
        public LayoutState CurrentState
        {
            get => _currentState;
            private set => SetProperty(ref _currentState, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            // Set only when work started by StartExecuting throws; a later success does not clear
            // it.
            private set => SetProperty(ref _errorMessage, value, nameof(ErrorMessage));
        }

        #endregion
        public virtual Task OnBack() => NavigationService.GoBackAsync();

        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            protected set { SetProperty(ref _isBusy, value); }
        }

        public void ShowToast(string message)
        {
            // Shows black text on the PrimaryColor resource at the top of the screen, for the
            // duration set in AppConstants.
            UserDialogs.Toast(new ToastConfig(message)
            {
                MessageTextColor = Color.Black,
                BackgroundColor = (Color)AppStyles.GetColorFromResources("PrimaryColor"),
                Duration = AppConstants.DateTimeConstants.ToastDurationTime,
                Position = ToastPosition.Top
            });
        }

        public virtual void OnLocalizationChanged()
        {

        }

        public virtual void OnAppearing()
        {

        }

        public virtual void OnDisappearing()
        {
        }

        #region -- IInitialize implementation --

        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        #endregion


        #region -- IInitializeAsync implementation --

        public virtual Task InitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        #endregion


        #region -- INavigationAware implementation --

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        #endregion

        #region -- IConfirmNavigationAsync implementation --
        public virtual Task<bool> CanNavigateAsync(INavigationParameters parameters)
        {
            // By default every navigation is allowed; a page overrides this to block leaving it.
            return Task.FromResult(true);
        }

        #endregion


        #region -- IDestructible implementation --

        public virtual void Destroy()
        {
            // Once disposed, the CompositeDisposable disposes anything added to it afterwards
            // immediately.
            Disposable.Dispose();
        }

        #endregion

        #region -- Work with data --

        public void StartExecuting(Func<Task> funcAsync, bool isInitData = true)
        {
            // Neither task is awaited here, so the caller returns at once, and both helpers catch
            // their own exceptions. With isInitData true the work drives CurrentState; with false
            // it shows the loading dialog and leaves CurrentState untouched.
            if (isInitData)
            {
                InitData(funcAsync);
            }
            else
            {
                LoadingData(funcAsync);
            }
        }

        protected void InvokeOnMainThread(Action action)
        {
            // The returned task is discarded, so callers cannot tell when the action has run.
            MainThread.InvokeOnMainThreadAsync(action);
        }

        protected Task InvokeOnMainThreadAsync(Func<Task> action)
        {
            return MainThread.InvokeOnMainThreadAsync(action);
        }
        public async Task InitData(Func<Task> funcAsync)
        {
            try
            {
                // Example: a successful call moves the state from Loading to Success; if funcAsync
                // throws, the error is tracked, its message is copied into ErrorMessage, and the
                // state ends at Error.
                CurrentState = LayoutState.Loading;
                await funcAsync.Invoke();
                CurrentState = LayoutState.Success;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                ErrorMessage = ex.Message;
                CurrentState = LayoutState.Error;
            }
        }
        private async Task LoadingData(Func<Task> funcAsync)
        {
            try
            {
                UserDialogs.ShowLoading();
                await funcAsync.Invoke();
                // HideLoading is called on both paths, so the indicator is dismissed whether
                // funcAsync completes or throws.
                UserDialogs.HideLoading();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                ErrorMessage = ex.Message;
                UserDialogs.HideLoading();
            }
        }

        public virtual void OnResume()
        {

        }

        public virtual void OnSleep()
        {
        }

        #endregion

        #region -- Private helpers --
        private async Task LoginAsync()
        {
            // The NavigationPage/ prefix wraps the login page in a NavigationPage, so the pages it
            // opens have a stack to push onto.
            await NavigationService.NavigateAsync($"NavigationPage/{LoginPageViewModel.PageName}");
        }

        private async Task SignUpAsync()
        {
            await NavigationService.NavigateAsync($"NavigationPage/{RegistrationPageViewModel.PageName}");
        }
        #endregion

    }
}
