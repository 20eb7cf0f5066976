/*
 * Wraps a date picker so the bound date can be null. NullableDate and Date are copied into each
 * other through the OnPropertyChanged override. While NullableDate is null, the Placeholder text
 * is put in Format; once a date is set, the format seen at the first binding context comes back.
 * The override also keeps a saved maximum date in step with MaximumDate and puts it back on the
 * picker whenever Date changes.
 */
using System;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
	public class ExtendedDatePicker : DatePicker
	{
		/// <summary>
		/// Two-way by default, so a picked date that AssignValue copies in here is written back to
		/// the bound source.
		/// </summary>
		public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(
			nameof(NullableDate),
			typeof(DateTime?),
			typeof(ExtendedDatePicker),
			default(DateTime?),
			BindingMode.TwoWay);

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

		public static readonly BindableProperty MonthOnlyProperty = BindableProperty.Create(
			nameof(MonthOnly),
			typeof(bool),
			typeof(ExtendedDatePicker),
			false);

		/// <summary>
		/// Set at the first non-null binding context, so OriginalFormat is captured only once and
		/// never picks up a Placeholder text that UpdateDate later put in Format.
		/// </summary>
		private                bool     _init = false;
		/// <summary>
		/// Put back on MaximumDate after each date change, and kept equal to MaximumDate by the
		/// override below.
		/// </summary>
		private                DateTime _presetMaximumDate = DateTime.Now.AddYears(101);

		public string OriginalFormat;

		public ExtendedDatePicker()
		{
			// Short date pattern, which is what OriginalFormat captures unless Format is changed
			// before the binding context arrives.
			Format = "d";
		}

		public DateTime? NullableDate
		{
			get => (DateTime?) GetValue(NullableDateProperty);
			set
			{
				if(Equals(NullableDate, value))
				{
					return;
				}

				SetValue(NullableDateProperty, value);
				// SetValue has already run the override's NullableDate branch, and the
				// OnPropertyChanged call below runs that branch again under the same name.
				UpdateDate();

				OnPropertyChanged();
			}
		}

		public DateTime PresetMaximumDate
		{
			get => _presetMaximumDate;
			set
			{
				if(Equals(_presetMaximumDate, value))
				{
					return;
				}

				_presetMaximumDate = value;
				OnPropertyChanged();
			}
		}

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

		public bool MonthOnly
		{
			get => (bool) GetValue(MonthOnlyProperty);
			set
			{
				if(MonthOnly == value)
				{
					return;
				}

				SetValue(MonthOnlyProperty, value);
				OnPropertyChanged();
			}
		}

		private void UpdateDate()
		{
			if(NullableDate != null)
			{
				if(OriginalFormat != null)
				{
					Format = OriginalFormat;
				}
			}
			else
			{
				Format = Placeholder;
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if(BindingContext != null && !_init)
			{
				_init = true;
				OriginalFormat = Format;
				UpdateDate();
			}
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if(propertyName == MaximumDateProperty.PropertyName)
			{
				// When the branch below sets MaximumDate, this copies back an equal value, which
				// the PresetMaximumDate setter ignores.
				PresetMaximumDate = MaximumDate;
			}
			else if(propertyName == DateProperty.PropertyName ||
			        (propertyName == IsFocusedProperty.PropertyName
			         && !IsFocused
			         && Date.Date == DateTime.Now.Date))
			{
				MaximumDate = PresetMaximumDate;
				// A change of Date copies it into NullableDate. So does closing the picker on
				// today's date, which raises no Date change; opening it fills in nothing.
				AssignValue();
			}
			else if(propertyName == NullableDateProperty.PropertyName)
			{
				if(NullableDate != null)
				{
					Date = NullableDate.Value;
				}

				UpdateDate();
			}
		}

		public void CleanDate()
		{
			// Clearing NullableDate leaves Date as it was and switches Format to the Placeholder.
			NullableDate = null;
			ClearButtonPressed?.Invoke(this, EventArgs.Empty);
			UpdateDate();
		}

		public void AssignValue()
		{
			NullableDate = Date;
			UpdateDate();
		}

		public EventHandler ClearButtonPressed;
	}
}
