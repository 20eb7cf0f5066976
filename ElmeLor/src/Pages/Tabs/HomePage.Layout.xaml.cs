/*
 * Builds the home tab's view tree in code instead of XAML, binding every control by property path
 * to the view model that Prism autowiring attaches as the page's BindingContext. Member details
 * and reward options are hidden for guests, a shortcuts row pairs buttons with visibility-bound
 * indicators, and recent messages are listed at the bottom, all inside one scrolling stack.
 */
using ElmeLor.Views.Cells;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Tabs
{
    public partial class HomePage
    {
        private void InitializeComponent()
        {
            Prism.Mvvm.ViewModelLocator.SetAutowireViewModel(this, true);
            Content = CreateContent();
        }

        private View CreateContent()
        {
            var greetingLabel = new Label();
            greetingLabel.SetBinding(Label.TextProperty, "Greeting");

            var userNameLabel = new Label();
            userNameLabel.SetBinding(Label.TextProperty, "UserName");

            var userIdLabel = new Label();
            userIdLabel.SetBinding(Label.TextProperty, "UserId");

            var memberQrCodeButton = new Button { ImageSource = "ic_qr_code" };
            memberQrCodeButton.SetBinding(Button.CommandProperty, "MemberQrCodeCommand");

            var memberPanel = new StackLayout
            {
                Children = { greetingLabel, userNameLabel, userIdLabel, memberQrCodeButton }
            };
            // The inverted converter shows the member panel only when IsGuest is false.
            memberPanel.SetBinding(VisualElement.IsVisibleProperty, "IsGuest", converter: new InvertedBoolConverter());

            var messagesIndicator = new BoxView();
            messagesIndicator.SetBinding(VisualElement.IsVisibleProperty, "HasMessages");
            var messagesButton = new Button();
            messagesButton.SetBinding(Button.CommandProperty, "MessagesCommand");
            // Indexer path: the text comes from Localization looked up with the key "messages", so
            // each button's label follows the view model's localization source.
            messagesButton.SetBinding(Button.TextProperty, "Localization[messages]");

            var offersIndicator = new BoxView();
            offersIndicator.SetBinding(VisualElement.IsVisibleProperty, "HasOffers");
            var offersButton = new Button();
            offersButton.SetBinding(Button.CommandProperty, "OffersCommand");
            offersButton.SetBinding(Button.TextProperty, "Localization[offers]");

            var rewardsButton = new Button();
            rewardsButton.SetBinding(Button.CommandProperty, "GoToRewardsInfoCommand");
            rewardsButton.SetBinding(Button.TextProperty, "Localization[rewards]");

            var accountButton = new Button();
            accountButton.SetBinding(Button.CommandProperty, "AccountCommand");
            accountButton.SetBinding(Button.TextProperty, "Localization[account]");

            // Each indicator sits directly after the button it belongs to, so hiding it leaves the
            // button in place.
            var shortcutsPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { messagesButton, messagesIndicator, offersButton, offersIndicator, rewardsButton, accountButton }
            };

            var rewardOptionsLabel = new Label();
            rewardOptionsLabel.SetBinding(Label.TextProperty, "Localization[reward_options]");

            var rewardOptionsPanel = new StackLayout
            {
                Children = { rewardOptionsLabel, (View)new ProgressTemplate().LoadDataTemplate() }
            };
            rewardOptionsPanel.SetBinding(VisualElement.IsVisibleProperty, "IsGuest", converter: new InvertedBoolConverter());
            // The toolkit's attached StateLayout state is driven by LemonadeLayoutState,
            // independently of the guest visibility binding.
            rewardOptionsPanel.SetBinding(StateLayout.CurrentStateProperty, "LemonadeLayoutState");

            var messagesList = new CollectionView();
            messagesList.SetBinding(ItemsView.ItemsSourceProperty, "ShortListMessages");
            // The cell type is instantiated afresh for each item in ShortListMessages.
            messagesList.ItemTemplate = new DataTemplate(typeof(CustomNewsMessageCell));

            return new ScrollView
            {
                Content = new StackLayout
                {
                    Children = { memberPanel, shortcutsPanel, rewardOptionsPanel, messagesList }
                }
            };
        }
    }
}
