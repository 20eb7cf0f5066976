/*
 * Shows an image and a caption line, filled from two bindable string properties. Their change
 * callbacks copy each new value straight into the Placeholder image and PrimaryLabel.
 */
using System;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
	public partial class PrimaryEmptyView : ContentView
	{
		public static BindableProperty ImageSourceProperty =
			BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(PrimaryEmptyView), string.Empty,
				BindingMode.TwoWay, propertyChanged: ImageSourceChanged);

		public static BindableProperty CaptionTextProperty =
			BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(PrimaryEmptyView), string.Empty,
				BindingMode.TwoWay, propertyChanged: CaptionTextChanged);

		public PrimaryEmptyView()
		{
			InitializeComponent();

			// The change callbacks do not run for the default empty strings, so the constructor
			// copies the current values in.
			Placeholder.Source = ImageSource;
			PrimaryLabel.Text = CaptionText;
		}

		public string ImageSource
		{
			get => (string) GetValue(ImageSourceProperty);

			set
			{
				// Ordinal comparison; an equal string causes no SetValue and therefore no
				// callback.
				if(string.Equals(ImageSource, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(ImageSourceProperty, value);
				OnPropertyChanged();
			}
		}

		public string CaptionText
		{
			get => (string) GetValue(CaptionTextProperty);

			set
			{
				if(string.Equals(CaptionText, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(CaptionTextProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A null value is skipped, so the image keeps its last source; a string is turned into an
		/// image source by implicit conversion.
		/// </summary>
		private static void ImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var primaryEmptyView = bindable as PrimaryEmptyView;
			if(primaryEmptyView != null && newValue != null)
			{
				primaryEmptyView.Placeholder.Source = (string) newValue;
			}
		}

		private static void CaptionTextChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var primaryEmptyView = bindable as PrimaryEmptyView;
			if(primaryEmptyView != null && newValue != null)
			{
				primaryEmptyView.PrimaryLabel.Text = (string) newValue;
			}
		}
	}
}
