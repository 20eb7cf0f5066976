/*
 * Builds the account settings page in code, with Prism supplying the view model: a title header
 * with back and save, bound profile fields, change-password and notification rows, then logout and
 * delete buttons, all in a scroll view.
 */
using ElmeLor.Views.Headers;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using AppConstants = Infrastructure.Utils.Constants.AppConstants;
using DatePickerLayout = Infrastructure.Controls.DatePickerLayout;
using EntryLayout = Infrastructure.Controls.EntryLayout;
using EntryLayoutMaskedBehavior = Infrastructure.Behaviours.EntryLayoutMaskedBehavior;

namespace ElmeLor.Views
{
    public partial class AccountSettingsPage : ElmeLor.Views.Pages.Base.BaseContentPage
    {
        private void InitializeComponent()
        {
            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("This", this);
            if (StyleId == null)
            {
                StyleId = "This";
            }
            This = this;

            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            NavigationPage.SetHasBackButton(this, false);
            BackgroundColor = Color.White;
            ControlTemplate = GetStaticResource<ControlTemplate>("LoadingBaseContentPageTemplate");

            var titleHeader = new TitleHeader();
            titleHeader.SetBinding(TitleHeader.TitleTextProperty, new Binding("BindingContext.Localization[account_settings]", source: this));
            titleHeader.SetBinding(TitleHeader.CommandTextProperty, new Binding("BindingContext.Localization[save]", source: this));
            titleHeader.SetBinding(TitleHeader.BackButtonCommandProperty, new Binding("BindingContext.BackCommand", source: this));
            titleHeader.SetBinding(TitleHeader.ToolbarButtonCommandProperty, new Binding("BindingContext.SaveCommand", source: this));
            titleHeader.SetValue(TitleHeader.LeftImageSourceProperty, "ic_left_arrow");
            NavigationPage.SetTitleView(this, titleHeader);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(20),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };

            var mainLayout = new StackLayout
            {
                Spacing = 16,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var fieldsLayout = new StackLayout
            {
                Spacing = 8,
                Padding = new Thickness(0, 12, 0, 0)
            };

            var firstNameEntry = new EntryLayout();
            firstNameEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[first_name]");
            firstNameEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[first_name]");
            firstNameEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_first_name]");
            firstNameEntry.SetBinding(EntryLayout.HasErrorProperty, "IsFirstNameValid");
            firstNameEntry.SetBinding(EntryLayout.TextProperty, "FirstName");
            firstNameEntry.SetValue(EntryLayout.ReturnTypeProperty, ReturnType.Next);
            firstNameEntry.Style = GetStaticResource<Style>("PrimaryEntryLayoutStyle");
            firstNameEntry.SetValue(EntryLayout.MaxLengthProperty, 20);
            fieldsLayout.Children.Add(firstNameEntry);

            var lastNameEntry = new EntryLayout();
            lastNameEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[last_name]");
            lastNameEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[last_name]");
            lastNameEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_last_name]");
            lastNameEntry.SetBinding(EntryLayout.HasErrorProperty, "IsLastNameValid");
            lastNameEntry.SetBinding(EntryLayout.TextProperty, "LastName");
            lastNameEntry.SetValue(EntryLayout.ReturnTypeProperty, ReturnType.Done);
            lastNameEntry.Style = GetStaticResource<Style>("PrimaryEntryLayoutStyle");
            lastNameEntry.SetValue(EntryLayout.MaxLengthProperty, 20);
            fieldsLayout.Children.Add(lastNameEntry);

            var emailEntry = new EntryLayout();
            emailEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[email]");
            emailEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[email]");
            emailEntry.SetBinding(EntryLayout.TextProperty, "Email");
            emailEntry.SetValue(EntryLayout.ReturnTypeProperty, ReturnType.Next);
            emailEntry.SetValue(EntryLayout.IsReadOnlyProperty, true);
            emailEntry.Style = GetStaticResource<Style>("PrimaryEntryLayoutStyle");
            fieldsLayout.Children.Add(emailEntry);

            var birthdayPicker = new DatePickerLayout();
            birthdayPicker.SetBinding(DatePickerLayout.PlaceholderProperty, "Localization[birthday]");
            birthdayPicker.SetBinding(DatePickerLayout.HintTextProperty, "Localization[birthday]");
            birthdayPicker.SetValue(DatePickerLayout.FormatProperty, "MMMM");
            birthdayPicker.SetBinding(DatePickerLayout.DateProperty, "Birthday");
            birthdayPicker.SetBinding(DatePickerLayout.ErrorTextProperty, "Localization[enter_valid_birthday]");
            birthdayPicker.SetValue(DatePickerLayout.MonthOnlyProperty, true);
            birthdayPicker.SetBinding(DatePickerLayout.HasErrorProperty, "IsBirthdayInvalid");
            birthdayPicker.SetBinding(VisualElement.IsEnabledProperty, "IsBirthdayNotSet");
            fieldsLayout.Children.Add(birthdayPicker);

            var phoneEntry = new EntryLayout();
            phoneEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[phone_number]");
            phoneEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[phone_number]");
            phoneEntry.SetBinding(EntryLayout.TextProperty, "Phone");
            phoneEntry.SetValue(EntryLayout.KeyboardProperty, Keyboard.Telephone);
            phoneEntry.Style = GetStaticResource<Style>("PrimaryEntryLayoutStyle");
            phoneEntry.SetValue(EntryLayout.IsReadOnlyProperty, true);
            phoneEntry.Behaviors.Add(new EntryLayoutMaskedBehavior { Mask = AppConstants.MaskConstants.PhoneMask });
            fieldsLayout.Children.Add(phoneEntry);

            var zipCodeEntry = new EntryLayout();
            zipCodeEntry.Style = GetStaticResource<Style>("PrimaryEntryLayoutStyle");
            zipCodeEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[zip_code]");
            zipCodeEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[zip_code]");
            zipCodeEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[zip_code_invalid]");
            zipCodeEntry.SetBinding(EntryLayout.HasErrorProperty, "IsZipCodeValid");
            zipCodeEntry.SetValue(EntryLayout.KeyboardProperty, Keyboard.Numeric);
            zipCodeEntry.SetBinding(EntryLayout.TextProperty, "ZipCode");
            zipCodeEntry.Behaviors.Add(new EntryLayoutMaskedBehavior { Mask = AppConstants.MaskConstants.ZipCode });
            fieldsLayout.Children.Add(zipCodeEntry);

            var cityEntry = new EntryLayout();
            cityEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[city]");
            cityEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[city]");
            cityEntry.SetValue(EntryLayout.KeyboardProperty, Keyboard.Numeric);
            cityEntry.Style = GetStaticResource<Style>("PrimaryEntryLayoutStyle");
            cityEntry.SetBinding(EntryLayout.TextProperty, "City");
            cityEntry.SetValue(EntryLayout.IsReadOnlyProperty, true);
            fieldsLayout.Children.Add(cityEntry);

            mainLayout.Children.Add(fieldsLayout);

            var linksLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 16,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var changePasswordGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(24) }
                },
                Margin = new Thickness(0, 0)
            };
            changePasswordGrid.SetBinding(TouchEffect.CommandProperty, "ChangePasswordCommand");
            changePasswordGrid.SetValue(TouchEffect.NativeAnimationProperty, true);

            var changePasswordLabel = new Label();
            Grid.SetColumn(changePasswordLabel, 0);
            changePasswordLabel.SetBinding(Label.TextProperty, "Localization[change_password]");
            changePasswordLabel.Style = GetStaticResource<Style>("TitleLabelStyle");
            changePasswordGrid.Children.Add(changePasswordLabel);

            var changePasswordArrow = new Image
            {
                Source = "ic_right_arrow",
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 16
            };
            Grid.SetColumn(changePasswordArrow, 1);
            changePasswordGrid.Children.Add(changePasswordArrow);

            linksLayout.Children.Add(changePasswordGrid);

            var changePasswordBorder = new BoxView { Style = GetStaticResource<Style>("BorderBoxViewStyle") };
            linksLayout.Children.Add(changePasswordBorder);

            var notificationsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(24) }
                },
                Margin = new Thickness(0, 0)
            };
            notificationsGrid.SetBinding(TouchEffect.CommandProperty, "NotificationPreferencesCommand");
            notificationsGrid.SetValue(TouchEffect.NativeAnimationProperty, true);

            var notificationsLabel = new Label();
            Grid.SetColumn(notificationsLabel, 0);
            notificationsLabel.SetBinding(Label.TextProperty, "Localization[notification_preferences]");
            notificationsLabel.Style = GetStaticResource<Style>("TitleLabelStyle");
            notificationsGrid.Children.Add(notificationsLabel);

            var notificationsArrow = new Image
            {
                Source = "ic_right_arrow",
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 16
            };
            Grid.SetColumn(notificationsArrow, 1);
            notificationsGrid.Children.Add(notificationsArrow);

            linksLayout.Children.Add(notificationsGrid);

            var notificationsBorder = new BoxView { Style = GetStaticResource<Style>("BorderBoxViewStyle") };
            linksLayout.Children.Add(notificationsBorder);

            mainLayout.Children.Add(linksLayout);

            var logoutButton = new Button();
            logoutButton.SetBinding(Button.TextProperty, "Localization[logout]");
            logoutButton.SetBinding(Button.CommandProperty, "LogOutCommand");
            logoutButton.Style = GetStaticResource<Style>("PrimaryButtonStyle");
            mainLayout.Children.Add(logoutButton);

            var deleteAccountButton = new Button();
            deleteAccountButton.SetBinding(Button.TextProperty, "Localization[delete_account]");
            deleteAccountButton.SetBinding(Button.CommandProperty, "DeleteAccountCommand");
            deleteAccountButton.BackgroundColor = Color.LightCoral;
            deleteAccountButton.Style = GetStaticResource<Style>("PrimaryButtonStyle");
            mainLayout.Children.Add(deleteAccountButton);

            scrollView.Content = mainLayout;
            Content = scrollView;
        }

        private T GetStaticResource<T>(string key)
        {
            // Page resources take precedence; on a miss the key is read from application resources
            // instead.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }

            return (T)Application.Current.Resources[key];
        }
    }
}
