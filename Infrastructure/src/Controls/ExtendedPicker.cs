/*
 * Adds a placeholder text and a placeholder text color as bindable properties on a Picker; the
 * shown code only stores them. Each setter returns without SetValue or a change notice when the
 * new value equals the current one, and the text is compared ordinally.
 */
using System;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
	public class ExtendedPicker : Picker
	{
		public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
			nameof(Placeholder),
			typeof(string),
			typeof(ExtendedDatePicker),
			string.Empty);

		public static readonly BindableProperty PlaceholderTextColorProperty = BindableProperty.Create(
			nameof(PlaceholderTextColor),
			typeof(Color),
			typeof(ExtendedDatePicker),
			Color.Default);

		public string Placeholder
		{
			get => (string) GetValue(PlaceholderProperty);
			set
			{
				if(string.Equals(Placeholder, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(PlaceholderProperty, value);
				OnPropertyChanged();
			}
		}

		public Color PlaceholderTextColor
		{
			get => (Color) GetValue(PlaceholderTextColorProperty);
			set
			{
				if(PlaceholderTextColor == value)
				{
					return;
				}

				SetValue(PlaceholderTextColorProperty, value);
				OnPropertyChanged();
			}
		}
	}
}
