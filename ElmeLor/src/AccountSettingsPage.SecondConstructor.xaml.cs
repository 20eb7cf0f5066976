/*
 * Builds the account settings screen in code as four vertically stacked buttons, each taking its
 * label and action from bindings on the page's binding context.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountSettingsPage : BaseContentPage
    {
        /// <summary>
        /// Bindings are set by path only, so nothing resolves until a binding context with these
        /// properties is assigned; until then the buttons have no text or command.
        /// </summary>
        public AccountSettingsPage()
        {
            var changePasswordButton = new Button();
            changePasswordButton.SetBinding(Button.CommandProperty, "ChangePasswordCommand");
            // The bracketed path binds through the Localization indexer, so the label shows
            // whatever it returns for that key.
            changePasswordButton.SetBinding(Button.TextProperty, "Localization[change_password]");

            var notificationPreferencesButton = new Button();
            notificationPreferencesButton.SetBinding(Button.CommandProperty, "NotificationPreferencesCommand");
            notificationPreferencesButton.SetBinding(Button.TextProperty, "Localization[notification_preferences]");

            var logOutButton = new Button();
            logOutButton.SetBinding(Button.TextProperty, "Localization[logout]");
            logOutButton.SetBinding(Button.CommandProperty, "LogOutCommand");

            var deleteAccountButton = new Button();
            deleteAccountButton.SetBinding(Button.TextProperty, "Localization[delete_account]");
            deleteAccountButton.SetBinding(Button.CommandProperty, "DeleteAccountCommand");

            // Children order sets the top-to-bottom order on screen.
            Content = new StackLayout
            {
                Children =
                {
                    changePasswordButton,
                    notificationPreferencesButton,
                    logOutButton,
                    deleteAccountButton
                }
            };
        }
    }
}
