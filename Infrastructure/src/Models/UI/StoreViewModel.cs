/*
 * Bindable store entry with identity, order details, contact data, opening hours, location, flags,
 * and localized caption strings built from these. Every setter ignores equal values and raises
 * PropertyChanged. The Phone, Address, StartWorkTime, EndWorkTime, Latitude and Longitude setters
 * first notify the derived member that reads them, so views bound to PhoneString, AddressString,
 * WorkingHoursString or IsContainsCoordinates refresh too. ShowRouteInMap passes the coordinates
 * and Name to the platform map app through Xamarin.Essentials in driving mode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Utils.Extensions;
using Xamarin.Essentials;

namespace Infrastructure.Models.UI
{
    public class StoreViewModel : BaseUIViewModel
    {
        long id;
        public long Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged();
            }
        }

        string orderNumber;
        public string OrderNumber
        {
            get => orderNumber;
            set
            {
                if (string.Equals(orderNumber, value, StringComparison.Ordinal))
                    return;

                orderNumber = value;
                OnPropertyChanged();
            }
        }

        decimal orderTotal;
        public decimal OrderTotal
        {
            get => orderTotal;
            set
            {
                // Decimal equality ignores trailing zeros, so changing 10.5 to 10.50 raises no
                // notification. The same holds for the tip and tax setters.
                if (decimal.Equals(orderTotal, value))
                    return;

                orderTotal = value;
                OnPropertyChanged();
            }
        }

        decimal orderTip;
        public decimal OrderTip
        {
            get => orderTip;
            set
            {
                if (decimal.Equals(orderTip, value))
                    return;

                orderTip = value;
                OnPropertyChanged();
            }
        }

        decimal orderTax;
        public decimal OrderTax
        {
            get => orderTax;
            set
            {
                if (decimal.Equals(orderTax, value))
                    return;

                orderTax = value;
                OnPropertyChanged();
            }
        }

        DateTime orderDate;
        public DateTime OrderDate
        {
            get => orderDate;
            set
            {
                if (DateTime.Equals(orderDate, value))
                    return;

                orderDate = value;
                OnPropertyChanged();
            }
        }

        string orderInstruction;
        public string OrderInstruction
        {
            get => orderInstruction;
            set
            {
                if (string.Equals(orderInstruction, value, StringComparison.Ordinal))
                    return;

                orderInstruction = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the product list by reference only. Adding or removing items in place raises
        /// nothing here.
        /// </summary>
        List<ProductDetailsRequestModel> orderProductsDetails;
        public List<ProductDetailsRequestModel> OrderProductsDetails
        {
            get => orderProductsDetails;
            set
            {
                // Equals resolves to object.Equals on the list references, so only assigning a
                // different list instance notifies.
                if (Equals(orderProductsDetails, value))
                    return;

                orderProductsDetails = value;
                OnPropertyChanged();
            }
        }

        string name;
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal))
                    return;

                name = value;
                OnPropertyChanged();
            }
        }

        string phone;
        public string Phone
        {
            get => phone;
            set
            {
                if (string.Equals(phone, value, StringComparison.Ordinal))
                    return;

                phone = value;
                // PhoneString has no field, so without this notification a caption bound to it
                // would go stale when Phone changes.
                OnPropertyChanged(nameof(PhoneString));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Joins the localized phone_caption entry, a space, and the result of SetPlaceholder on
        /// Phone. Because SetPlaceholder is an extension method, a null Phone reaches it rather
        /// than throwing at this call.
        /// </summary>
        public string PhoneString => $@"{Localization["phone_caption"]} {Phone.SetPlaceholder()}";

        string address;
        public string Address
        {
            get => address;
            set
            {
                if (string.Equals(address, value, StringComparison.Ordinal))
                    return;

                address = value;
                OnPropertyChanged(nameof(AddressString));
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Builds the same kind of caption as PhoneString, using the address_caption entry and
        /// Address.
        /// </summary>
        public string AddressString => $@"{Localization["address_caption"]} {Address.SetPlaceholder()}";

        string startWorkTime;
        public string StartWorkTime
        {
            get => startWorkTime;
            set
            {
                if (string.Equals(startWorkTime, value, StringComparison.Ordinal))
                    return;


                startWorkTime = value;
                // Both work-time setters notify WorkingHoursString because it reads both values.
                // While only one of them is set, the other shows as empty text in the
                // interpolation.
                OnPropertyChanged(nameof(WorkingHoursString));
                OnPropertyChanged();
            }
        }

        string endWorkTime;
        public string EndWorkTime
        {
            get => endWorkTime;
            set
            {
                if (string.Equals(endWorkTime, value, StringComparison.Ordinal))
                    return;

                endWorkTime = value;
                OnPropertyChanged(nameof(WorkingHoursString));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// EndWorkDate is not used by any of the strings here, so it notifies only itself.
        /// </summary>
        DateTime endWorkDate;
        public DateTime EndWorkDate
        {
            get => endWorkDate;
            set
            {
                if (DateTime.Equals(endWorkDate, value))
                    return;

                endWorkDate = value;
                OnPropertyChanged();
            }
        }

        List<DayOfWeekModel> workingDays;
        public List<DayOfWeekModel> WorkingDays
        {
            get => workingDays;
            set
            {
                // This is reference equality, so changing days inside the same list raises
                // nothing.
                if (Equals(workingDays, value))
                    return;

                workingDays = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Joins the localized open_from entry, the start time, the localized until entry and the
        /// end time with spaces. The times are inserted as stored strings, without parsing or
        /// reformatting.
        /// </summary>
        public string WorkingHoursString => $@"{Localization["open_from"]} {StartWorkTime} {Localization["until"]} {EndWorkTime}";

        string selectedAvailablePickupTime;
        public string SelectedAvailablePickupTime
        {
            get => selectedAvailablePickupTime;
            set
            {
                if (string.Equals(selectedAvailablePickupTime, value, StringComparison.Ordinal))
                    return;

                selectedAvailablePickupTime = value;
                OnPropertyChanged();
            }
        }

        double distanceFromMyPosition;
        public double DistanceFromMyPosition
        {
            get => distanceFromMyPosition;
            set
            {
                // This is an exact double comparison, so a recomputed distance that differs only
                // in the last bit still counts as a change. NaN never equals itself here, so
                // assigning NaN repeatedly notifies every time.
                if (distanceFromMyPosition == value)
                    return;

                distanceFromMyPosition = value;
                OnPropertyChanged();
            }
        }

        double? latitude;
        public double? Latitude
        {
            get => latitude;
            set
            {
                // The nullable values are boxed and compared through object.Equals, so two nulls
                // count as equal. Unlike the == check on distance, NaN counts as equal to NaN.
                if (double.Equals(latitude, value))
                    return;

                latitude = value;
                // IsContainsCoordinates becomes true only once both coordinates are non-null, so
                // each coordinate setter has to notify it.
                OnPropertyChanged(nameof(IsContainsCoordinates));
                OnPropertyChanged();
            }
        }

        double? longitude;
        public double? Longitude
        {
            get => longitude;
            set
            {
                if (double.Equals(longitude, value))
                    return;

                 longitude = value;
                OnPropertyChanged(nameof(IsContainsCoordinates));
                OnPropertyChanged();
            }
        }

        bool isEnable;
        public bool IsEnable
        {
            get => isEnable;
            set
            {
                if (isEnable == value)
                    return;

                isEnable = value;
                OnPropertyChanged();
            }
        }

        bool isFavourite;
        public bool IsFavourite
        {
            get => isFavourite;
            set
            {
                if (isFavourite == value)
                    return;

                isFavourite = value;
                OnPropertyChanged();
            }
        }

        long regionId;
        public long RegionId
        {
            get => regionId;
            set
            {
                if (regionId == value)
                    return;

                regionId = value;
                OnPropertyChanged();
            }
        }

        long priceLevelId;
        public long PriceLevelId
        {
            get => priceLevelId;
            set
            {
                if (priceLevelId == value)
                    return;

                priceLevelId = value;
                OnPropertyChanged();
            }
        }

        string zipCode;
        public string ZipCode
        {
            get => zipCode;
            set
            {
                if (string.Equals(zipCode, value, StringComparison.Ordinal))
                    return;

                zipCode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>  
        /// Позволяет определить, содержит ли объетк координаты  
        /// </summary>  
        public bool IsContainsCoordinates => Latitude.HasValue && Longitude.HasValue;

        /// <summary>
        /// These two button labels are read-only localized lookups, and no setter here raises
        /// notifications for them.
        /// </summary>
        public string OrderPickupButtonString => Localization["order_pickup"];

        public string StoreClosedButtonString => Localization["store_is_closed"];

        string orderId;
        /// <summary>
        /// OrderId is a string separate from the numeric Id and from OrderNumber, and nothing here
        /// links the three.
        /// </summary>
        public string OrderId
        {
            get => orderId;
            set
            {
                if (string.Equals(orderId, value, StringComparison.Ordinal))
                    return;

                orderId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A missing coordinate falls back to 0 instead of failing. For example, a null Latitude
        /// with Longitude 30 opens the map at Location(0, 30).
        /// </summary>
        public async Task ShowRouteInMap()
        {
            var navigationLocation = new Location(Latitude ?? 0, Longitude ?? 0);
            var mapLaunchOptions = new MapLaunchOptions
            {
                NavigationMode = NavigationMode.Driving,
                Name = Name
            };
            // Awaits the platform map launch, and any exception it raises propagates to the caller
            // of ShowRouteInMap.
            await Map.OpenAsync(navigationLocation, mapLaunchOptions);
        }
    }
}
