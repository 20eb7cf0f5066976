/*
 * Builds the product details page, hands hardware back presses to its bound view model, and makes
 * a template showing each temperature option as a checkbox with a styled name label.
 */
using Infrastructure.Controls;
using Infrastructure.Models.UI;
using Infrastructure.ViewModels.Pages.Order;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductDetailsPage
	{
		public ProductDetailsPage()
		{
			InitializeComponent(); 
		}

		protected override bool OnBackButtonPressed()
		{
			((ProductDetailsPageViewModel) BindingContext).OnBack();

			// Returning true marks the back press as handled, so the platform does not pop the
			// page and the view model's OnBack decides what happens.
			return true;
		}

		private DataTemplate CreateTemperatureTemplate()
		{
			return new DataTemplate(() =>
			{
				var descriptionLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center
				};
				descriptionLabel.SetBinding(Label.TextProperty, nameof(TemperatureViewModel.Name));
				// A dynamic resource lets the label follow later changes to the PrimaryLabelStyle
				// resource.
				descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "PrimaryLabelStyle");

				var checkbox = new CustomCheckbox();
				checkbox.SetBinding(CustomCheckbox.IsCheckedProperty, nameof(TemperatureViewModel.IsSelected));
				checkbox.SetValue(CustomCheckbox.CanDisableProperty, false);
				checkbox.SetValue(CustomCheckbox.DescriptionViewProperty, descriptionLabel);

				return checkbox;
			});
		}
	}
}
