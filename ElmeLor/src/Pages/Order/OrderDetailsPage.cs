/*
 * Builds in code the gift card row for order details: a two-column grid bound to a card's number
 * and face value. GiftCardTemplate and GiftCardItemTemplate both produce rows through
 * CreateGiftCardView, while ProductItemTemplate returns an OrderProductView.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.Models.Api.Requests;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
	public partial class OrderDetailsPage : BaseContentPage
	{
		/// <summary>
		/// Each read makes a new DataTemplate, which calls CreateGiftCardView for each view it
		/// creates.
		/// </summary>
		private DataTemplate GiftCardTemplate => new DataTemplate(CreateGiftCardView);

		private object CreateGiftCardView()
		{
			// The star column takes the leftover width for the number, and the auto column fits
			// the price.
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			var cardNumberLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(cardNumberLabel, 0);
			cardNumberLabel.SetBinding(Label.TextProperty, nameof(GiftCardShortDto.CardNumber));
			cardNumberLabel.SetDynamicResource(VisualElement.StyleProperty, "BlackDescriptionLabelStyle");
			grid.Children.Add(cardNumberLabel);

			var faceValueLabel = new Label
			{
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetColumn(faceValueLabel, 1);
			// N2 gives two decimals, so a FaceValue of 25 shows as "$25.00".
			faceValueLabel.SetBinding(Label.TextProperty, new Binding(nameof(GiftCardShortDto.FaceValue), stringFormat: "${0:N2}"));
			faceValueLabel.SetDynamicResource(VisualElement.StyleProperty, "Description12LabelStyle");
			grid.Children.Add(faceValueLabel);

			return grid;
		}

		private sealed class ProductItemTemplate
		{
			internal object[] parentValues;
			internal OrderDetailsPage root;

			internal object LoadDataTemplate() => new OrderProductView();
		}

		private sealed class GiftCardItemTemplate
		{
			internal object[] parentValues;
			internal OrderDetailsPage root;

			/// <summary>
			/// root must be set first, or this call throws.
			/// </summary>
			internal object LoadDataTemplate() => root.CreateGiftCardView();
		}
	}
}
