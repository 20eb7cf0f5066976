/*
 * Holds the title and address for a web page view. Both are copied from the "Link" and "Title"
 * navigation parameters in Initialize and raised to the view through change notifications, and the
 * startup task passed to StartExecuting completes at once without doing anything.
 */
using System.Threading.Tasks;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Navigation;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Shared
{
    public class WebViewPageViewModel : BaseViewModel
    {
        #region -- Private fields --

        private string _title;

        private string _link;

        #endregion

        #region -- PageName --

        public static string PageName { get; } = "WebViewPage";

        #endregion

        #region --Constructor--

        public WebViewPageViewModel(
            INavigationService navigationService,
            II18N localization) : base(navigationService, localization)
        {
        }

        #endregion

        #region -- Public properties --
        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison means a change notification fires only when the text differs
                // character by character; two nulls count as equal, so assigning null again raises
                // nothing.
                if (string.Equals(_title, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;

                RaisePropertyChanged();
            }
        }

        public string Link
        {
            get => _link;
            set
            {
                if(string.Equals(_link, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _link = value;

                RaisePropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Each parameter is optional, and a missing key leaves the property at its current
            // value, which is null on a fresh instance.
            if (parameters.TryGetValue("Link", out string link))
            {
                Link = link;
            }

            if(parameters.TryGetValue("Title", out string title))
            {
                Title = title;
            }

            StartExecuting(() => OnInitAsync(), true);
        }

        /// <summary>
        /// Returns an already completed task and has no side effects.
        /// </summary>
        private Task OnInitAsync()
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
