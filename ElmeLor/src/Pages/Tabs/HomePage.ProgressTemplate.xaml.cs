/*
 * Builds the stepped progress view used by the home page's progress template and looks up the
 * colour resources it needs. LoadDataTemplate creates the view, applies fixed sizes and its range,
 * and binds its progress to CurrentPoints on the binding context. FindResource supplies the
 * colours by searching the parentValues list in order, then falling back to the application's
 * resources. parentValues must be set before LoadDataTemplate runs if resources from those parents
 * are to apply.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.Controls;
using Infrastructure.ViewModels.Pages.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BaseContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }

        private sealed partial class ProgressTemplate
        {
            /// <summary>
            /// Objects searched in array order for resources. When null, only the current
            /// application's resources are used.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var progressView = new SteppedProgressView();
                progressView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
                // These colours are cast and read once here, so later changes to these keys don't
                // reach this view, unlike the icon set with SetDynamicResource below.
                progressView.EmptyProgressColor = (Color)FindResource("BorderColor");
                progressView.ProgressColor = (Color)FindResource("Secondary1Color");
                progressView.ProgressIndicatorColor = (Color)FindResource("PrimaryColor");
                progressView.SetDynamicResource(SteppedProgressView.ProgressIconImageProperty, "HomeScreenIconProgress");
                progressView.SetValue(SteppedProgressView.PointImageProperty, ImageSource.FromFile("ic_lemon"));
                progressView.SetValue(SteppedProgressView.StepPointSizeProperty, 8d);
                progressView.SetValue(SteppedProgressView.SpacingProperty, 8d);
                progressView.SetValue(SteppedProgressView.FontSizeProperty, 14d);
                progressView.SetValue(SteppedProgressView.ProgressIndicatorHeightProperty, 10d);
                progressView.SetValue(SteppedProgressView.ProgressLineHeightProperty, 3d);
                progressView.SetValue(SteppedProgressView.ShouldAnimateProgressProperty, true);
                progressView.SetValue(SteppedProgressView.MinProgressProperty, 0d);
                progressView.SetValue(SteppedProgressView.MaxProgressProperty, 3200d);
                progressView.SetValue(SteppedProgressView.StepProperty, 50d);
                progressView.SetValue(SteppedProgressView.StepPointsPerPageProperty, 5);
                // Progress is the only bound property. It follows the CurrentPoints path on
                // whatever binding context the view receives.
                progressView.SetBinding(SteppedProgressView.ProgressProperty, new Binding(nameof(HomePageViewModel.CurrentPoints)));
                progressView.SetValue(View.MarginProperty, new Thickness(-5d, 0d, -2d, 0d));
                return progressView;
            }

            /// <summary>
            /// Returns the first match found. Parents are checked in turn, and each is tested as a
            /// VisualElement and then as an Application.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }

                        if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out var appValue))
                        {
                            return appValue;
                        }
                    }
                }

                // Reached when parentValues is null or no parent holds the key. It reads
                // Application.Current, so a current application must exist.
                return Application.Current.Resources[key];
            }
        }
    }
}
