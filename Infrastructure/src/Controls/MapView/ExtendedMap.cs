/*
 * Extends the Xamarin.Forms map with bindable properties that drive its pins and camera from a
 * view model. Setting Stores rebuilds one pin per store that has coordinates, then moves the
 * camera. For a lone store it uses a fixed radius; when ViewPortToUser is true and a location is
 * obtained, it centers on the device; otherwise it uses the center and radius computed from all
 * store positions. Setting SelectedStore zooms to that store, and setting HasShowUser to true asks
 * for location permission, centers on the user and then resets the flag. Tapping a pin passes the
 * store id string to ShowStorePopupCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Acr.UserDialogs;
using I18NPortable;
using Infrastructure.Models.UI;
using Infrastructure.Services.Permissions;
using Infrastructure.Utils.Constants;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Device = Xamarin.Forms.Device;
using Infrastructure.Utils.Extensions;
using Location = Xamarin.Essentials.Location;
using Geolocation = Xamarin.Essentials.Geolocation;
using FeatureNotEnabledException = Xamarin.Essentials.FeatureNotEnabledException;
using System.Windows.Input;
using Prism.Commands;
using Microsoft.AppCenter.Crashes;

namespace Infrastructure.Controls.MapView
{
    public class ExtendedMap : Xamarin.Forms.Maps.Map
    {
        #region -- Public properties --

        /// <summary>
        /// Has no change callback, so assigning it does not move the map from within this class;
        /// the value is only stored and bound two-way.
        /// </summary>
        public static readonly BindableProperty CustomVisibleRegionProperty =
        BindableProperty.Create(
            propertyName: nameof(CustomVisibleRegion),
            returnType: typeof(MapSpan),
            declaringType: typeof(ExtendedMap),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public MapSpan CustomVisibleRegion
        {
            get => (MapSpan)GetValue(CustomVisibleRegionProperty);
            set
            {
                // Returning early on an equal value skips SetValue and the extra change
                // notification.
                if (CustomVisibleRegion == value)
                {
                    return;
                }
                SetValue(CustomVisibleRegionProperty, value);
                OnPropertyChanged(nameof(CustomVisibleRegion));
            }
        }

        /// <summary>
        /// Its change callback zooms to the chosen store; a null value is ignored and leaves the
        /// camera where it is.
        /// </summary>
        public static readonly BindableProperty SelectedStoreProperty =
        BindableProperty.Create(
            propertyName: nameof(SelectedStore),
            returnType: typeof(StoreViewModel),
            declaringType: typeof(ExtendedMap),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnSelectedStoreChanged);

        public StoreViewModel SelectedStore
        {
            get => (StoreViewModel)GetValue(SelectedStoreProperty);
            set
            {
                if (Equals(SelectedStore, value))
                {
                    return;
                }
                SetValue(SelectedStoreProperty, value);
                OnPropertyChanged(nameof(SelectedStore));
            }
        }

        /// <summary>
        /// Every item must be a StoreViewModel, because OnShowPins casts each one; the property is
        /// OneWay, so the map never writes the list back to the view model.
        /// </summary>
        public static readonly BindableProperty StoresProperty =
        BindableProperty.Create(
            propertyName: nameof(Stores),
            returnType: typeof(IList),
            declaringType: typeof(ExtendedMap),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnStoresChanged);

        public IList Stores
        {
            get => (IList)GetValue(StoresProperty);
            set
            {
                if (Equals(Stores, value))
                {
                    return;
                }
                SetValue(StoresProperty, value);
                OnPropertyChanged(nameof(Stores));
            }
        }

        /// <summary>
        /// Read only inside OnShowPins while pins are rebuilt, so changing it later does not move
        /// the camera until Stores changes again.
        /// </summary>
        public static readonly BindableProperty ViewPortToUserProperty =
        BindableProperty.Create(
            propertyName: nameof(ViewPortToUser),
            returnType: typeof(bool),
            declaringType: typeof(ExtendedMap),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnViewPortToUserChanged);

        public bool ViewPortToUser
        {
            get => (bool)GetValue(ViewPortToUserProperty);
            set
            {
                if (ViewPortToUser == value)
                {
                    return;
                }
                SetValue(ViewPortToUserProperty, value);
                OnPropertyChanged(nameof(ViewPortToUser));
            }
        }

        /// <summary>
        /// TwoWay so that ShowUserLocation resetting it to false flows back to the view model,
        /// which lets the next true be a real change that fires the callback again.
        /// </summary>
        public static readonly BindableProperty HasShowUserProperty =
        BindableProperty.Create(
            propertyName: nameof(HasShowUser),
            returnType: typeof(bool),
            declaringType: typeof(ExtendedMap),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnHasShowUserChanged);

        public bool HasShowUser
        {
            get => (bool)GetValue(HasShowUserProperty);
            set
            {
                if (HasShowUser == value)
                {
                    return;
                }
                SetValue(HasShowUserProperty, value);
                OnPropertyChanged(nameof(HasShowUser));
            }
        }

        /// <summary>
        /// Receives the tapped pin's ClassId, which holds the store Id as a string, not the
        /// StoreViewModel itself.
        /// </summary>
        public static readonly BindableProperty ShowStorePopupCommandProperty =
        BindableProperty.Create(
            propertyName: nameof(ShowStorePopupCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(ExtendedMap),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand ShowStorePopupCommand
        {
            get => (ICommand)GetValue(ShowStorePopupCommandProperty);
            set
            {
                if (Equals(ShowStorePopupCommand, value))
                {
                    return;
                }
                SetValue(ShowStorePopupCommandProperty, value);
                OnPropertyChanged(nameof(ShowStorePopupCommand));
            }
        }

        #endregion


        #region -- Constructors --

        public ExtendedMap()
        {
            
        }

        public ExtendedMap(MapSpan region) : base(region)
        {
        }

        #endregion


        #region -- Private properties --

        /// <summary>
        /// A null new value is ignored, so clearing the binding keeps the existing pins; assigning
        /// Stores again here hits the setter's equality check and does not recurse.
        /// </summary>
        private static void OnStoresChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ExtendedMap control && newValue != null)
            {
                control.Stores = (IList)newValue;
                OnShowPins(control);
            }
        }

        private static void OnHasShowUserChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ExtendedMap control && newValue != null)
            {
                control.HasShowUser = (bool)newValue;
                // Only a change to true acts; a change to false, including the reset done by
                // ShowUserLocation, does nothing here.
                if (control.HasShowUser)
                {
                    ShowUserLocation(control);
                }
            }
        }

        /// <summary>
        /// Runs as async void from the property callback, so callers never wait for the camera move
        /// that may follow a location request.
        /// </summary>
        private static async void OnShowPins(ExtendedMap control)
        {
            // An empty list clears the pins and returns before any camera move, so the map keeps
            // its current region.
            if (control.Stores.Count == 0)
            {
                control.Pins.Clear();
                return;
            }

            // Copies the untyped list into a typed one; an item of another type makes the cast
            // throw InvalidCastException.
            var stores = new List<StoreViewModel>();

            foreach (var store in control.Stores)
            {
                stores.Add((StoreViewModel)store);
            }
            
            
            control.Pins.Clear();
            // Collects only positions of stores with coordinates; these decide the camera region,
            // while the pin loop below repeats the same filter.
            var geopath = new List<Position>();

            foreach (StoreViewModel store in stores)
            {
                // IsContainsCoordinates guards the Latitude.Value and Longitude.Value reads.
                if(store.IsContainsCoordinates)
                    geopath.Add(new Position(store.Latitude.Value, store.Longitude.Value));
            }

            foreach (StoreViewModel store in stores)
            {
                if (store.IsContainsCoordinates)
                {
                    var pin = new StorePin(store.Name)
                    {
                        Position = new Position(store.Latitude.Value, store.Longitude.Value),
                        Type = PinType.Place,
                        Label = store.Name,
                        Address = store.Address,
                        ClassId = store.Id.ToString()
                    };
                    // The lambda captures this pin, so each pin's command sends its own ClassId.
                    pin.TappedCommand = new DelegateCommand(() =>
                    {
                        control.ShowStorePopupCommand?.Execute(pin.ClassId);
                    });
                    control.Pins.Add(pin);
                }
            }

            // The polyline is never added to the map; it only carries the positions for
            // GetRouteCenter.
            var line = new Polyline();

            foreach (Position position in geopath)
            {
                line.Geopath.Add(position);
            }

            // Item1 is used as the camera center and Item2 as a radius in kilometers.
            var toMove = line.GetRouteCenter();

            // A single position has no spread to size the view by, so the fixed StoreMapRadius
            // around it is used instead.
            if (geopath.Count == 1)
            {
                var span = MapSpan.FromCenterAndRadius(toMove.Item1,
                    Distance.FromKilometers(AppConstants.LocationConstants.StoreMapRadius));
                control.MoveToRegion(span);
            }
            else
            {
                if (control.ViewPortToUser)
                {
                    try
                    {
                        // High accuracy request that gives up after RequestLocationTime.
                        var location =
                            await Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(
                                Xamarin.Essentials.GeolocationAccuracy.High,
                                AppConstants.DateTimeConstants.RequestLocationTime));
                        if (location != null)
                        {
                            var span = MapSpan.FromCenterAndRadius(
                                new Position(location.Latitude, location.Longitude),
                                Distance.FromKilometers(AppConstants.LocationConstants
                                    .UserLocationMapRadius));
                            control.MoveToRegion(span);
                            // Returning here skips the route-based fallback below.
                            return;
                        }
                    }
                    catch (FeatureNotEnabledException)
                    {

                    }
                    catch (Exception ex)
                    {
                        // Other failures are sent to App Center Crashes and also fall through to
                        // the route-based region.
                        Crashes.TrackError(ex);
                    }

                    // Reached on a failure or a null location; the route radius is divided, e.g.
                    // Item2 of 12 with a coefficient of 3 gives a 4 km radius.
                    var customSpan = MapSpan.FromCenterAndRadius(toMove.Item1,
                        Distance.FromKilometers(toMove.Item2 /
                                         AppConstants.LocationConstants.СoefficientOfZoomOnMap));
                    control.MoveToRegion(customSpan);
                }
                else
                {
                    // With ViewPortToUser false the full route radius is used, undivided.
                    var span = MapSpan.FromCenterAndRadius(toMove.Item1,
                        Distance.FromKilometers(toMove.Item2));
                    control.MoveToRegion(span);
                }
            }
        }

        /// <summary>
        /// A null value is ignored, and picking the same store again is no change, so the camera is
        /// not re-centered.
        /// </summary>
        private static void OnSelectedStoreChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ExtendedMap control && newValue != null)
            {
                control.SelectedStore = (StoreViewModel)newValue;
                NavigateToSelectedStore(control);
            }
        }

        /// <summary>
        /// Zooms to SelectedStoreRadius around the store; a store without coordinates gets an alert
        /// with fixed English text instead.
        /// </summary>
        private static async void NavigateToSelectedStore(ExtendedMap control)
        {
            if (control.SelectedStore.IsContainsCoordinates)
            {
                var position = MapSpan.FromCenterAndRadius(
                    new Position(control.SelectedStore.Latitude.Value,
                        control.SelectedStore.Longitude.Value),
                    Distance.FromKilometers(AppConstants.LocationConstants.SelectedStoreRadius));
                control.MoveToRegion(position);
            }
            else
            {
                await UserDialogs.Instance.AlertAsync("Can't show store on map", "Error", "Okay");
            }
        }

        private static void OnViewPortToUserChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ExtendedMap control && newValue != null)
            {
                // Only re-assigns the value, which the setter's equality check turns into a no-op;
                // no camera move happens here.
                control.ViewPortToUser = (bool)newValue;

            }
        }

        /// <summary>
        /// Runs on the main thread without awaiting the returned task; the permissions service is
        /// resolved from the Prism container on every call.
        /// </summary>
        private static void ShowUserLocation(ExtendedMap control)
        {
            Device.InvokeOnMainThreadAsync(async () =>
            {
                var _permissionsService = ContainerLocator.Container.Resolve<PermissionsService>();
                var permissions = await _permissionsService.CheckAndRequestLocationPermissionAsync();
                // Without permission the flag is reset and the camera does not move.
                if (permissions)
                {
                    try
                    {
                        var location =
                            await Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(
                                Xamarin.Essentials.GeolocationAccuracy.High,
                                AppConstants.DateTimeConstants.RequestLocationTime));
                        if (location != null)
                        {
                            var span = MapSpan.FromCenterAndRadius(
                                new Position(location.Latitude, location.Longitude),
                                Distance.FromKilometers(AppConstants.LocationConstants
                                    .UserLocationMapRadius));
                            control.MoveToRegion(span);
                        }
                    }
                    catch (FeatureNotEnabledException)
                    {
                        // The message text comes from the localization service under the key
                        // access_to_location_required.
                        await UserDialogs.Instance.AlertAsync(ContainerLocator.Container.Resolve<II18N>()["access_to_location_required"]);
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    finally
                    {
                        // Resetting in finally clears the flag after success, a null location or
                        // any error, so setting it to true later triggers the lookup again.
                        control.HasShowUser = false;
                    }
                }
                else
                {
                    control.HasShowUser = false;
                }
            });
        }

        #endregion
    }
}
