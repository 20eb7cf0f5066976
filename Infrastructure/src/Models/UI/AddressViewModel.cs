/*
 * Holds one place's identifier, address text, name and coordinates as bindable properties. Each
 * setter ignores a value equal to the current one; otherwise it stores the value and raises
 * PropertyChanged for that property.
 */
using Prism.Mvvm;

namespace Infrastructure.Models.UI
{
	public class AddressViewModel: BindableBase
	{
		private string _placeId;
		private string _fullAddress;
		private string _name;
		private double _longitude;
		private double _latitude;
		
		public string PlaceId 
		{
			get => _placeId;
			set
			{
				if (string.Equals(_placeId, value))
				{
					return;
				}
				_placeId = value;
				OnPropertyChanged();
			}
		}

		public string FullAddress
		{
			get => _fullAddress;
			set
			{
				if (string.Equals(_fullAddress, value))
				{
					return;
				}
				_fullAddress = value;
				OnPropertyChanged();
			}
		}
		
		public string Name 
		{
			get => _name;
			set
			{
				if (string.Equals(_name, value))
				{
					return;
				}
				_name = value;
				OnPropertyChanged();
			}
		}

		public double Longitude 
		{
			get => _longitude;
			set
			{
				// Doubles are compared with ==, and NaN never equals itself, so assigning NaN
				// raises a change notification every time.
				if (_longitude == value)
				{
					return;
				}
				_longitude = value;
				OnPropertyChanged();
			}
		}

		public double Latitude
		{
			get => _latitude;
			set
			{
				if (_latitude == value)
				{
					return;
				}
				_latitude = value;
				OnPropertyChanged();
			}
		}
	}
}
