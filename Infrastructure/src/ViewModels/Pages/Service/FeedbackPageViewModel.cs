/*
 * Collects a rating and a message for app feedback and hands them to the device email app. Rating
 * holds, as text, an index into the localized descriptions, and RatingDescription is derived from
 * it. SendExecute opens the email composer addressed to the configured feedback address and then
 * marks the feedback as sent. The thank-you alert comes right after sending on iOS, and on the
 * next appearing of the page on Android.
 */
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.Services.ExternalInteractor;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Service
{
    public class FeedbackPageViewModel : BaseViewModel
    {
        private readonly IExternalInteractorService _externalInteractor;
        private bool _isFeedbackSend;
        private string _message;
        private string _rating;
        /// <summary>
        /// Six entries in score order, so a Rating from "0" to "5" picks one; index 0 is the
        /// not-rated text used by default.
        /// </summary>
        private List<string> _ratingDescriptions;
        public static string PageName { get; } = "FeedbackPage";
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public FeedbackPageViewModel(INavigationService navigationService, II18N localization, IExternalInteractorService externalInteractor)
            : base(navigationService, localization)
        {
            _externalInteractor = externalInteractor;
            SendCommand = new DelegateCommand(SendExecute);
            _ratingDescriptions = new List<string>()
            {
                Localization[@"not_rated"],
                Localization[@"not_likely_at_all"],
                Localization[@"not_likely"],
                Localization[@"neutral"],
                Localization[@"likely"],
                Localization[@"extremely_likely"]
            };
            // Starts at "0", the not-rated entry, so RatingDescription can be read before any
            // input.
            Rating = 0.ToString();
        }

        public ICommand SendCommand { get; }

        public string Message
        {
            get => _message;
            set
            {
                if (string.Equals(_message, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public string Rating
        {
            get => _rating;
            set
            {
                if (string.Equals(_rating, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _rating = value;
                // RatingDescription has no setter of its own, so the Rating setter raises its
                // change event as well.
                OnPropertyChanged(nameof(RatingDescription));
                OnPropertyChanged(nameof(Rating));
            }
        }

        /// <summary>
        /// Rating must be a whole number from 0 to 5 as text, or parsing or indexing throws; for
        /// example "4" gives the likely text.
        /// </summary>
        public string RatingDescription => _ratingDescriptions[int.Parse(Rating)];

        public override async void OnAppearing()
        {
            base.OnAppearing();
            // On Android the alert waits until the page appears again after the email app;
            // _isFeedbackSend is not reset here, so later appearings show it as well.
            if (_isFeedbackSend && Device.RuntimePlatform == Device.Android)
            {
                await UserDialogs.AlertAsync(Localization[@"thank_you_for_your_feedback"]);
            }
        }

        private async void SendExecute()
        {
            // The body is the rating description, two line breaks, then the user's message.
            await _externalInteractor.OpenEmailAppAsync(Localization["app_feedback"],
                RatingDescription + " " + System.Environment.NewLine + " " + System.Environment.NewLine + " " + Message,
                new List<string>() { AppConfiguration.FeedbackEmail });
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Short pause after the composer call before the iOS alert is shown.
                await Task.Delay(750);
                await UserDialogs.AlertAsync(Localization[@"thank_you_for_your_feedback"]);
            }
            _isFeedbackSend = true;
        }
    }
}
