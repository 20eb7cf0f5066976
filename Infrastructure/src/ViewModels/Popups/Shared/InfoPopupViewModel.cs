/*
 * Displays a message passed in under the key "String" through InfoMessage. It declares a bool
 * result type but defines no commands or SetResult calls of its own.
 */
using System;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups.Shared;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Popups.Shared
{
    public class InfoPopupViewModel : BasePopupPageViewModel<string, bool>
    {
        public static string PageName { get; } = "InfoPopup";

        public InfoPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // When the key is missing, InfoMessage stays null and its setter is not called.
            if (parameters.TryGetValue("String", out string infoMessage))
            {
                InfoMessage = infoMessage;
            }
        }

        private string _infoMessage;
        public string InfoMessage
        {
            get => _infoMessage;
            set
            {
                if (String.Equals(_infoMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _infoMessage = value;
                OnPropertyChanged();
            }
        }
    }
}
