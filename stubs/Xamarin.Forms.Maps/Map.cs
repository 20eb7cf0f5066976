// Stand-in for Xamarin.Forms.Maps' Map: holds pins and settings; there is no map to move.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty HasZoomEnabledProperty =
            BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        public Map()
        {
        }

        public Map(MapSpan region)
        {
            MoveToRegion(region);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set => SetValue(HasZoomEnabledProperty, value);
        }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>
        /// Does nothing here, so a null span passes. Xamarin.Forms.Maps' Map throws on null and
        /// keeps the span as the region to move to.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
        }
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }

    public class Pin : Element
    {
        public Position Position { get; set; }
        public PinType Type { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
    }

    public class Polyline : Element
    {
        public IList<Position> Geopath { get; } = new List<Position>();
    }
}
