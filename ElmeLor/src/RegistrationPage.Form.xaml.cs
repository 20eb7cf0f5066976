/*
 * Builds the registration form in code as one vertical StackLayout whose controls bind by path to
 * the page's binding context: a back button and title, then a group of controls for each field.
 * AddInputField makes each group from a title label, an entry bound two-way to a view-model
 * property and an error label whose visibility follows a matching invalid flag. All display text
 * comes from indexer bindings built by LocalizedPath.
 */
using Xamarin.Forms;
using ElmeLor.Views;
using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Auth;

namespace ElmeLor.Views
{
    public partial class RegistrationPage : BaseContentPage
    {
        /// <summary>
        /// Children appear in the order they are added, so the order of the calls below sets the
        /// on-screen order of the fields.
        /// </summary>
        private View CreateRegistrationForm()
        {
            var backButton = new Button();
            backButton.SetBinding(Button.CommandProperty, nameof(RegistrationPageViewModel.BackCommand));

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, LocalizedPath("sign_up"));

            var form = new StackLayout();
            form.Children.Add(backButton);
            form.Children.Add(titleLabel);

            AddInputField(form, "first_name", "enter_valid_first_name",
                nameof(RegistrationPageViewModel.FirstName), nameof(RegistrationPageViewModel.IsFirstNameInvalid));

            AddInputField(form, "last_name", "enter_valid_last_name",
                nameof(RegistrationPageViewModel.LastName), nameof(RegistrationPageViewModel.IsLastNameInvalid));

            AddInputField(form, "email", "enter_valid_email_address",
                nameof(RegistrationPageViewModel.Email), nameof(RegistrationPageViewModel.IsEmailInvalid));

            AddInputField(form, "reenter_email", "enter_valid_email_address",
                nameof(RegistrationPageViewModel.ConfirmEmail), nameof(RegistrationPageViewModel.IsConfirmEmailInvalid));

            // The returned entry is kept so it can be masked after its bindings are set; the other
            // calls discard it.
            var passwordEntry = AddInputField(form, "password", "password_must_contain_at_least_8_characters",
                nameof(RegistrationPageViewModel.Password), nameof(RegistrationPageViewModel.IsPasswordInvalid));
            passwordEntry.IsPassword = true;

            // Added here so the hint sits directly under the password group's error label and
            // before the phone group.
            var passwordHintLabel = new Label();
            passwordHintLabel.SetBinding(Label.TextProperty, LocalizedPath("password_requirments"));
            form.Children.Add(passwordHintLabel);

            AddInputField(form, "phone_number", "please_enter_valid_phone_number",
                nameof(RegistrationPageViewModel.PhoneNumber), nameof(RegistrationPageViewModel.IsPhoneNumberInvalid));

            return form;
        }

        private static Entry AddInputField(StackLayout form, string titleKey, string errorKey, string textPath, string invalidPath)
        {
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, LocalizedPath(titleKey));

            // The same localized key supplies both the title label text and the placeholder.
            var entry = new Entry();
            entry.SetBinding(Entry.PlaceholderProperty, LocalizedPath(titleKey));
            // With a null textPath the entry gets no Text binding, so its input never reaches the
            // view model.
            if (textPath != null)
            {
                entry.SetBinding(Entry.TextProperty, textPath, BindingMode.TwoWay);
            }

            var errorLabel = new Label();
            errorLabel.SetBinding(Label.TextProperty, LocalizedPath(errorKey));
            // The error label shows only while the bound invalid flag is true.
            errorLabel.SetBinding(VisualElement.IsVisibleProperty, invalidPath, BindingMode.TwoWay);

            form.Children.Add(titleLabel);
            form.Children.Add(entry);
            form.Children.Add(errorLabel);

            return entry;
        }

        /// <summary>
        /// Produces an indexer binding path, for example "email" gives "Localization[email]",
        /// resolved against the element's binding context.
        /// </summary>
        private static string LocalizedPath(string key)
        {
            return "Localization[" + key + "]";
        }
    }
}
