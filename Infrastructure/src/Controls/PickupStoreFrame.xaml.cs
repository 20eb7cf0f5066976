/*
 * Holds a store name, the list of pickup times offered there and the selected time as bindable
 * properties for the frame's markup. The selected time binds two-way, so a choice flows back to
 * its source; the other two are one-way. As in the other controls, each change callback passes a
 * non-null value back through its setter, which returns at once because the value is already
 * stored.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
	public partial class PickupStoreFrame : Grid
	{
		public static readonly BindableProperty StoreNameProperty = BindableProperty.Create(
			nameof(StoreName),
			typeof(string),
			typeof(PickupStoreFrame),
			null,
			BindingMode.OneWay,
			propertyChanged: OnStoreNameChanged);

		public static readonly BindableProperty AvailablePickupTimesProperty = BindableProperty.Create(
			nameof(AvailablePickupTimes),
			typeof(ObservableCollection<string>),
			typeof(PickupStoreFrame),
			null,
			BindingMode.OneWay,
			propertyChanged: OnAvailablePickupTimesChanged);

		public static readonly BindableProperty SelectedAvailablePickupTimeProperty = BindableProperty.Create(
			nameof(SelectedAvailablePickupTime),
			typeof(string),
			typeof(PickupStoreFrame),
			null,
			BindingMode.TwoWay,
			propertyChanged: OnSelectedAvailablePickupTimeChanged);

		public PickupStoreFrame()
		{
			InitializeComponent();
		}

		public string StoreName
		{
			get => (string) GetValue(StoreNameProperty);

			set
			{
				if(string.Equals(StoreName, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(StoreNameProperty, value);
				OnPropertyChanged();
			}
		}

		public ObservableCollection<string> AvailablePickupTimes
		{
			get => (ObservableCollection<string>) GetValue(AvailablePickupTimesProperty);

			set
			{
				// Compares the collection by reference, so adding or removing times in the same
				// collection never reaches this setter; such changes are reported only by the
				// collection's own events.
				if(Equals(AvailablePickupTimes, value))
				{
					return;
				}

				SetValue(AvailablePickupTimesProperty, value);
				OnPropertyChanged();
			}
		}

		public string SelectedAvailablePickupTime
		{
			get => (string) GetValue(SelectedAvailablePickupTimeProperty);

			set
			{
				// Ordinal comparison, so times that differ only in case count as different
				// selections.
				if(string.Equals(SelectedAvailablePickupTime, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(SelectedAvailablePickupTimeProperty, value);
				OnPropertyChanged();
			}
		}
		
		private static void OnStoreNameChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if(bindable is PickupStoreFrame newPickupStoreFrame && newValue != null)
			{
				newPickupStoreFrame.StoreName = (string) newValue;
			}
		}
		
		private static void OnAvailablePickupTimesChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if(bindable is PickupStoreFrame newPickupStoreFrame && newValue != null)
			{
				newPickupStoreFrame.AvailablePickupTimes = (ObservableCollection<string>) newValue;
			}
		}
		
		private static void OnSelectedAvailablePickupTimeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// A cleared selection (null) is stored by the property but skipped here.
			if(bindable is PickupStoreFrame newPickupStoreFrame && newValue != null)
			{
				newPickupStoreFrame.SelectedAvailablePickupTime = (string) newValue;
			}
		}
	}
}
