/*
 * Builds the scan page's whole view tree in code, with each part bound to the auto-wired view
 * model. Guests see only the guest view; signed-in users see the balance, the add-card button and
 * two tabs: a card carousel and a QR code of their user id.
 */
using ElmeLor.Controls;
using ElmeLor.Views.Pages.Base;
using Infrastructure.Controls;
using Infrastructure.ViewModels.Pages.Tabs;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;


namespace ElmeLor.Views.Pages
{
    public partial class ScanPage : BaseContentPage
    {
        /// <summary>
        /// The guest view and the tab view share one grid cell, and the inverted IsGuest binding
        /// keeps only one of them visible.
        /// </summary>
        private void InitializeComponent()
        {
            This = this;
            ViewModelLocator.SetAutowireViewModel(this, true);

            BackgroundColor = Color.White;

            var balanceLabel = new Label
            {
                Style = (Style)Application.Current.Resources["BalanceLabelStyle"],
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            balanceLabel.SetBinding(Label.TextProperty, nameof(ScanPageViewModel.CurrentPoints));

            var balanceLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 4,
                Margin = new Thickness(0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Children =
                {
                    balanceLabel,
                    new Image
                    {
                        Source = "ic_lemon_points",
                        HeightRequest = 32,
                        WidthRequest = 32,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS
                            ? new Thickness(0, 6, 0, 0)
                            : new Thickness(0)
                    }
                }
            };
            balanceLayout.SetBinding(IsVisibleProperty, nameof(ScanPageViewModel.IsGuest), converter: new InvertedBoolConverter());

            var userNameLabel = new Label
            {
                Style = (Style)Application.Current.Resources["BoldPrimaryLabelStyle"],
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(75, 0, 75, 0),
            };
            userNameLabel.SetBinding(Label.TextProperty, nameof(ScanPageViewModel.UserName));

            var addCardLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Children =
                {
                    new Image
                    {
                        Source = "ic_add_circle",
                        HeightRequest = 24,
                        WidthRequest = 24,
                        Margin = new Thickness(12, 0, 12, 0),
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };
            addCardLayout.SetValue(TouchEffect.NativeAnimationProperty, true);
            addCardLayout.SetBinding(TouchEffect.CommandProperty, nameof(ScanPageViewModel.AddCardCommand), BindingMode.OneTime);
            addCardLayout.SetBinding(IsVisibleProperty, nameof(ScanPageViewModel.IsGuest), converter: new InvertedBoolConverter());

            var titleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = Device.RuntimePlatform == Device.Android
                    ? new Thickness(0, 0, 12, 0)
                    : new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0),
                HeightRequest = 45,
                Children =
                {
                    balanceLayout,
                    userNameLabel,
                    addCardLayout
                }
            };
            NavigationPage.SetTitleView(this, titleGrid);

            var guestView = new GuestView();
            guestView.SetBinding(GuestView.IsGuestProperty, nameof(ScanPageViewModel.IsGuest));
            guestView.SetBinding(GuestView.LoginCommandProperty, nameof(ScanPageViewModel.LoginCommand));
            guestView.SetBinding(GuestView.SignUpCommandProperty, nameof(ScanPageViewModel.SignUpCommand));
            guestView.SetBinding(GuestView.LocalizationProperty, nameof(ScanPageViewModel.Localization));

            var tabView = new TabView
            {
                Style = (Style)Application.Current.Resources["TransparentTabView"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsSwipeEnabled = false
            };
            tabView.SetBinding(TabView.SelectedIndexProperty, nameof(ScanPageViewModel.SelectedTabIndex), BindingMode.TwoWay);
            tabView.SetBinding(IsVisibleProperty, nameof(ScanPageViewModel.IsGuest), converter: new InvertedBoolConverter());

            // Scan and pay tab
            var scanAndPayTab = new TabViewItem
            {
                FontAttributes = FontAttributes.Bold,
                FontAttributesSelected = FontAttributes.Bold,
                FontSize = 14,
                FontSizeSelected = 14,
                Style = (Style)Application.Current.Resources["BlackTabStyle"]
            };
            scanAndPayTab.SetBinding(TabViewItem.TextProperty, $"{nameof(ScanPageViewModel.Localization)}[scan_and_pay]");

            var scanAndPayContent = new StackLayout();
            scanAndPayContent.SetBinding(StateLayout.CurrentStateProperty, nameof(ScanPageViewModel.TabCurrentState));

            StateLayout.GetStateViews(scanAndPayContent).Add(new StateView
            {
                StateKey = LayoutState.Loading,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new LoadingView()
            });

            var addCardImage = new Image
            {
                Source = "ic_add_circle",
                HeightRequest = 45,
                WidthRequest = 45,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            addCardImage.SetValue(TouchEffect.NativeAnimationProperty, true);
            addCardImage.SetValue(IconTintColorEffect.TintColorProperty, Color.Gray);
            addCardImage.SetBinding(TouchEffect.CommandProperty, "AddCardCommand", BindingMode.OneTime);

            var emptyCardsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                Style = (Style)Application.Current.Resources["BlackDescriptionLabelStyle"]
            };
            emptyCardsLabel.SetBinding(Label.TextProperty, "Localization[gift_cards_empty]");

            var indicatorView = new IndicatorView
            {
                IndicatorColor = (Color)Application.Current.Resources["PlaceholderColor"],
                SelectedIndicatorColor = (Color)Application.Current.Resources["PrimaryColor"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 16)
            };
            IndicatorView = indicatorView;

            var cardsCarousel = new CarouselView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                PeekAreaInsets = new Thickness(20, 0),
                Loop = false,
                IsBounceEnabled = false,
                IndicatorView = indicatorView,
                ItemTemplate = new DataTemplate(new CardTemplate { root = this }.LoadDataTemplate),
                EmptyView = new StackLayout
                {
                    Padding = new Thickness(36, 8, 36, 8),
                    Children =
                    {
                        new PancakeView
                        {
                            Padding = new Thickness(0),
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Style = (Style)Application.Current.Resources["PrimaryPancakeViewStyle"],
                            Content = new Grid
                            {
                                Children =
                                {
                                    new StackLayout
                                    {
                                        Spacing = 20,
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        Children =
                                        {
                                            addCardImage,
                                            emptyCardsLabel
                                        }
                                    },
                                    new Image
                                    {
                                        Source = "ic_lemon_waiting",
                                        WidthRequest = 60,
                                        HeightRequest = 60,
                                        Margin = new Thickness(20),
                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                        VerticalOptions = LayoutOptions.EndAndExpand,
                                        Aspect = Aspect.AspectFill
                                    }
                                }
                            }
                        }
                    }
                }
            };
            Grid.SetColumn((View)((Grid)((PancakeView)((StackLayout)cardsCarousel.EmptyView).Children[0]).Content).Children[1], 0);
            cardsCarousel.SetBinding(ItemsView.ItemsSourceProperty, "Cards");
            cardsCarousel.SetBinding(CarouselView.CurrentItemProperty, "CurrentCard", BindingMode.TwoWay);

            var refreshView = new RefreshView
            {
                RefreshColor = (Color)Application.Current.Resources["PrimaryColor"],
                Content = new ScrollView
                {
                    Content = new StackLayout
                    {
                        Spacing = 0,
                        HeightRequest = 1,
                        Padding = new Thickness(0, 24, 0, 0),
                        Children =
                        {
                            cardsCarousel,
                            indicatorView
                        }
                    }
                }
            };
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");

            StateLayout.GetStateViews(scanAndPayContent).Add(new StateView
            {
                StateKey = LayoutState.Success,
                BackgroundColor = (Color)Application.Current.Resources["GreyBackgroundColor"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = refreshView
            });

            scanAndPayTab.Content = scanAndPayContent;
            tabView.TabItems.Add(scanAndPayTab);

            // Scan only tab
            var scanOnlyTab = new TabViewItem
            {
                FontAttributes = FontAttributes.Bold,
                FontAttributesSelected = FontAttributes.Bold,
                FontSize = 14,
                FontSizeSelected = 14,
                Style = (Style)Application.Current.Resources["BlackTabStyle"]
            };
            scanOnlyTab.SetBinding(TabViewItem.TextProperty, $"{nameof(ScanPageViewModel.Localization)}[scan_only]");

            var scanTitleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["PageTitleLabelStyle"],
                FontSize = 16,
                Margin = new Thickness(0, 16, 0, 0)
            };
            scanTitleLabel.SetBinding(Label.TextProperty, $"{nameof(ScanPageViewModel.Localization)}[scan_to_earn_lemons]");

            var barcodeView = new ZXingBarcodeImageView
            {
                WidthRequest = 180,
                HeightRequest = 180,
                Margin = new Thickness(0, 24, 0, 0),
                BackgroundColor = Color.Transparent,
                BarcodeFormat = ZXing.BarcodeFormat.QR_CODE,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BarcodeOptions = new EncodingOptions
                {
                    Width = 180,
                    Height = 180
                }
            };
            barcodeView.SetBinding(ZXingBarcodeImageView.BarcodeValueProperty, nameof(ScanPageViewModel.UserId));

            var memberScanImage = new Image
            {
                Source = "member_scan",
                Margin = new Thickness(-5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(memberScanImage, 0);

            scanOnlyTab.Content = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["GreyBackgroundColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(32),
                Children =
                {
                    new PancakeView
                    {
                        Margin = new Thickness(0),
                        Padding = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Style = (Style)Application.Current.Resources["PrimaryPancakeViewStyle"],
                        Content = new Grid
                        {
                            RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                            Children =
                            {
                                memberScanImage,
                                new StackLayout
                                {
                                    Spacing = 0,
                                    Padding = new Thickness(0),
                                    VerticalOptions = LayoutOptions.StartAndExpand,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    Orientation = StackOrientation.Vertical,
                                    Children =
                                    {
                                        scanTitleLabel,
                                        barcodeView
                                    }
                                }
                            }
                        }
                    }
                }
            };
            tabView.TabItems.Add(scanOnlyTab);

            Content = new Grid
            {
                Children =
                {
                    guestView,
                    tabView
                }
            };
        }
    }
}
