/*
 * Builds the registration form in code: a title header, then a scrolling column of validated
 * entries, referral removal, opt-in switches, terms acceptance and a create-account button, each
 * bound by path to the auto-wired view model.
 */
using System.ComponentModel;
using ElmeLor.Views.Headers;
using Infrastructure.Behaviours;
using Infrastructure.Controls;
using Infrastructure.Utils.Constants;
using Infrastructure.ViewModels.Pages.Auth;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class RegistrationPage : Pages.Base.BaseContentPage
    {
        private RegistrationPage Self;

        public RegistrationPage()
        {
            InitializeComponent();
        }

        private static object FindResource(string key)
        {
            // Reads only application-level resources, so every style and color used below must be
            // defined there rather than on the page.
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            Self = this;
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasBackButton(this, false);

            var titleHeader = new TitleHeader();
            titleHeader.SetBinding(TitleHeader.TitleTextProperty, "Localization[sign_up]");
            titleHeader.SetBinding(TitleHeader.BackButtonCommandProperty, "BackCommand");
            titleHeader.SetValue(TitleHeader.LeftImageSourceProperty, "ic_left_arrow");
            NavigationPage.SetTitleView(this, titleHeader);

            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10d,
                Padding = new Thickness(20d)
            };

            var firstNameEntry = new EntryLayout();
            firstNameEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[first_name]");
            firstNameEntry.Style = (Style)FindResource("PrimaryEntryLayoutStyle");
            firstNameEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[first_name]");
            firstNameEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_first_name]");
            firstNameEntry.SetBinding(EntryLayout.HasErrorProperty, "IsFirstNameInvalid");
            firstNameEntry.SetBinding(EntryLayout.TextProperty, "FirstName");
            firstNameEntry.SetValue(EntryLayout.MaxLengthProperty, 20);
            mainLayout.Children.Add(firstNameEntry);

            var lastNameEntry = new EntryLayout();
            lastNameEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[last_name]");
            lastNameEntry.Style = (Style)FindResource("PrimaryEntryLayoutStyle");
            lastNameEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[last_name]");
            lastNameEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_last_name]");
            lastNameEntry.SetBinding(EntryLayout.HasErrorProperty, "IsLastNameInvalid");
            lastNameEntry.SetBinding(EntryLayout.TextProperty, "LastName");
            lastNameEntry.SetValue(EntryLayout.MaxLengthProperty, 20);
            mainLayout.Children.Add(lastNameEntry);

            var emailEntry = new EntryLayout();
            emailEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[email]");
            emailEntry.Style = (Style)FindResource("PrimaryEntryLayoutStyle");
            emailEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[email]");
            emailEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_email_address]");
            emailEntry.SetBinding(EntryLayout.HasErrorProperty, "IsEmailInvalid");
            emailEntry.SetValue(EntryLayout.KeyboardProperty, Keyboard.Email);
            emailEntry.SetBinding(EntryLayout.TextProperty, "Email");
            mainLayout.Children.Add(emailEntry);

            var confirmEmailEntry = new EntryLayout();
            confirmEmailEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[reenter_email]");
            confirmEmailEntry.Style = (Style)FindResource("PrimaryEntryLayoutStyle");
            confirmEmailEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[reenter_email]");
            confirmEmailEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_email_address]");
            confirmEmailEntry.SetBinding(EntryLayout.HasErrorProperty, "IsConfirmEmailInvalid");
            confirmEmailEntry.SetValue(EntryLayout.KeyboardProperty, Keyboard.Email);
            confirmEmailEntry.SetBinding(EntryLayout.TextProperty, "ConfirmEmail");
            mainLayout.Children.Add(confirmEmailEntry);

            var passwordEntry = new EntryLayout();
            passwordEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[password]");
            passwordEntry.Style = (Style)FindResource("PrimaryEntryLayoutStyle");
            passwordEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[password]");
            passwordEntry.SetBinding(EntryLayout.NoteTextProperty, "Localization[password_must_contain_at_least_8_characters]");
            passwordEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[password_requirments]");
            passwordEntry.SetValue(EntryLayout.IsPasswordProperty, true);
            passwordEntry.SetBinding(EntryLayout.HasErrorProperty, "IsPasswordInvalid");
            passwordEntry.SetBinding(EntryLayout.TextProperty, "Password");
            mainLayout.Children.Add(passwordEntry);

            var phoneEntry = new EntryLayout();
            phoneEntry.Style = (Style)FindResource("PrimaryEntryLayoutStyle");
            phoneEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[phone_number]");
            phoneEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[phone_number]");
            phoneEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[please_enter_valid_phone_number]");
            phoneEntry.SetBinding(EntryLayout.HasErrorProperty, "IsPhoneNumberInvalid");
            phoneEntry.SetValue(EntryLayout.KeyboardProperty, Keyboard.Telephone);
            phoneEntry.SetBinding(EntryLayout.TextProperty, "PhoneNumber");
            phoneEntry.Behaviors.Add(new EntryLayoutMaskedBehavior { Mask = AppConstants.MaskConstants.PhoneMask });
            mainLayout.Children.Add(phoneEntry);

            var referralLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var referralEntry = new EntryLayout();
            referralEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[referral_name]");
            referralEntry.Style = (Style)FindResource("PrimaryEntryLayoutStyle");
            referralEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[referral_placeholder]");
            referralEntry.SetBinding(EntryLayout.TextProperty, "ReferralName");
            referralEntry.SetValue(EntryLayout.IsReadOnlyProperty, true);
            referralEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            referralLayout.Children.Add(referralEntry);

            var removeReferralImage = new Image
            {
                Source = "ic_cross",
                WidthRequest = 24d,
                HeightRequest = 24d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            removeReferralImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ReferralName", converter: new IsNotNullOrEmptyConverter()));
            TouchEffect.SetNativeAnimation(removeReferralImage, true);
            removeReferralImage.SetBinding(TouchEffect.CommandProperty, "RemoveReferralCommand");
            referralLayout.Children.Add(removeReferralImage);
            mainLayout.Children.Add(referralLayout);

            var promotionalOffersLabel = new Label();
            promotionalOffersLabel.SetBinding(Label.TextProperty, "Localization[receive_promotional_offers_via]");
            promotionalOffersLabel.Style = (Style)FindResource("PrimaryLabelStyle");
            mainLayout.Children.Add(promotionalOffersLabel);

            var subscribeEmailLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };

            var subscribeEmailSwitch = new Switch();
            subscribeEmailSwitch.SetBinding(Switch.IsToggledProperty, "IsSubscribeEmail");
            subscribeEmailLayout.Children.Add(subscribeEmailSwitch);

            var subscribeEmailLabel = new Label();
            subscribeEmailLabel.SetBinding(Label.TextProperty, "Localization[email_opt_in]");
            subscribeEmailLabel.Style = (Style)FindResource("PrimaryLabelStyle");
            subscribeEmailLabel.VerticalTextAlignment = TextAlignment.Center;
            subscribeEmailLayout.Children.Add(subscribeEmailLabel);

            var subscribeEmailInfoButton = new ImageButton
            {
                Source = "ic_info",
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(2d),
                HeightRequest = 25d,
                WidthRequest = 25d
            };
            subscribeEmailInfoButton.SetBinding(ImageButton.CommandProperty, "TapSubscribeEmailInfoCommand");
            subscribeEmailLayout.Children.Add(subscribeEmailInfoButton);
            mainLayout.Children.Add(subscribeEmailLayout);

            var subscribeSmsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };

            var subscribeSmsSwitch = new Switch();
            subscribeSmsSwitch.SetBinding(Switch.IsToggledProperty, "IsSubscribeSms");
            subscribeSmsLayout.Children.Add(subscribeSmsSwitch);

            var subscribeSmsLabel = new Label();
            subscribeSmsLabel.SetBinding(Label.TextProperty, "Localization[text_message_opt_in]");
            subscribeSmsLabel.Style = (Style)FindResource("PrimaryLabelStyle");
            subscribeSmsLabel.VerticalTextAlignment = TextAlignment.Center;
            subscribeSmsLayout.Children.Add(subscribeSmsLabel);

            var subscribeSmsInfoButton = new ImageButton
            {
                Source = "ic_info",
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(2d),
                HeightRequest = 25d,
                WidthRequest = 25d
            };
            subscribeSmsInfoButton.SetBinding(ImageButton.CommandProperty, "TapSubscribeSmsInfoCommand");
            subscribeSmsLayout.Children.Add(subscribeSmsInfoButton);
            mainLayout.Children.Add(subscribeSmsLayout);

            var termsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d,
                Margin = new Thickness(0d, 0d, 0d, 20d)
            };

            var termsSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            termsSwitch.SetBinding(Switch.IsToggledProperty, "IsTermsAccepted");
            termsLayout.Children.Add(termsSwitch);

            var termsLabel = new Label();
            termsLabel.Style = (Style)FindResource("PrimaryLabelStyle");

            var termsText = new FormattedString();

            var haveReadSpan = new Span();
            haveReadSpan.SetBinding(Span.TextProperty, "Localization[i_have_read]");
            termsText.Spans.Add(haveReadSpan);
            termsText.Spans.Add(new Span { Text = " " });

            var termsOfServiceSpan = new Span();
            termsOfServiceSpan.SetBinding(Span.TextProperty, "Localization[terms_of_service]");
            termsOfServiceSpan.Style = (Style)FindResource("LinkLabelStyle");
            var openTermsTap = new TapGestureRecognizer();
            openTermsTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenTermsCommand");
            termsOfServiceSpan.GestureRecognizers.Add(openTermsTap);
            termsText.Spans.Add(termsOfServiceSpan);
            termsText.Spans.Add(new Span { Text = " " });

            var andTheSpan = new Span();
            andTheSpan.SetBinding(Span.TextProperty, "Localization[and_the]");
            termsText.Spans.Add(andTheSpan);
            termsText.Spans.Add(new Span { Text = " " });

            var privacyPolicySpan = new Span();
            privacyPolicySpan.SetBinding(Span.TextProperty, "Localization[privacy_policy]");
            privacyPolicySpan.Style = (Style)FindResource("LinkLabelStyle");
            var openPrivacyPolicyTap = new TapGestureRecognizer();
            openPrivacyPolicyTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenPrivacyPolicyCommand");
            privacyPolicySpan.GestureRecognizers.Add(openPrivacyPolicyTap);
            termsText.Spans.Add(privacyPolicySpan);

            var acceptThemSpan = new Span();
            acceptThemSpan.SetBinding(Span.TextProperty, "Localization[accept_them]");
            termsText.Spans.Add(acceptThemSpan);

            termsLabel.FormattedText = termsText;
            termsLayout.Children.Add(termsLabel);

            var termsErrorImage = new Image
            {
                Source = "ic_info",
                HeightRequest = 25d,
                WidthRequest = 25d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            termsErrorImage.SetBinding(VisualElement.IsVisibleProperty, "IsTermsInvalid");
            IconTintColorEffect.SetTintColor(termsErrorImage, (Color)FindResource("ErrorColor"));
            termsLayout.Children.Add(termsErrorImage);
            mainLayout.Children.Add(termsLayout);

            var smsTermsLabel = new Label();
            smsTermsLabel.SetBinding(Label.TextProperty, "Localization[sms_terms]");
            smsTermsLabel.Style = (Style)FindResource("Description12LabelStyle");
            smsTermsLabel.LineHeight = 1.2;
            mainLayout.Children.Add(smsTermsLabel);

            var createAccountButton = new Button();
            createAccountButton.Style = (Style)FindResource("PrimaryButtonStyle");
            createAccountButton.SetBinding(Button.TextProperty, "Localization[create_account]");
            createAccountButton.VerticalOptions = LayoutOptions.End;
            createAccountButton.Margin = new Thickness(0d, 10d, 0d, 30d);
            createAccountButton.SetBinding(Button.CommandProperty, "CreateAccountCommand");
            mainLayout.Children.Add(createAccountButton);

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = mainLayout
            };

            Content = scrollView;
        }
    }
}
