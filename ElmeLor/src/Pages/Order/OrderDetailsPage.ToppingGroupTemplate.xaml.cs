/*
 * Builds a template that renders each topping group as a zero-spacing vertical stack, filled from
 * the group's Toppings collection using the per-topping template.
 */
using Infrastructure.Models.UI.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElmeLor.Views.Pages.Base;

namespace ElmeLor.Views.Pages.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetailsPage : BaseContentPage
	{
		private DataTemplate CreateToppingGroupTemplate()
		{
			// The factory runs once per realized item, so each group gets its own layout.
			return new DataTemplate(() =>
			{
				var toppingsLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0d
				};
				// The path resolves against the group item set as binding context.
				toppingsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(ToppingGroupViewModel.Toppings), BindingMode.OneWay));
				BindableLayout.SetItemTemplate(toppingsLayout, CreateToppingTemplate());
				return toppingsLayout;
			});
		}
	}
}
