// Stand-in for Xamarin.CommunityToolkit.UI.Views' StateLayout/StateView: a layout shows the StateView matching its CurrentState.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum LayoutState
    {
        None,
        Loading,
        Saving,
        Success,
        Error,
        Empty,
        Custom
    }

    public class StateView : ContentView
    {
        public static readonly BindableProperty StateKeyProperty =
            BindableProperty.Create(nameof(StateKey), typeof(LayoutState), typeof(StateView), LayoutState.None);

        public LayoutState StateKey
        {
            get => (LayoutState)GetValue(StateKeyProperty);
            set => SetValue(StateKeyProperty, value);
        }
    }

    public static class StateLayout
    {
        public static readonly BindableProperty StateViewsProperty = BindableProperty.CreateAttached(
            "StateViews", typeof(IList<StateView>), typeof(StateLayout), null,
            defaultValueCreator: bindable =>
            {
                var views = new ObservableCollection<StateView>();
                views.CollectionChanged += (s, e) => Update(bindable);
                return views;
            });

        public static readonly BindableProperty CurrentStateProperty = BindableProperty.CreateAttached(
            "CurrentState", typeof(LayoutState), typeof(StateLayout), LayoutState.None,
            propertyChanged: (bindable, oldValue, newValue) => Update(bindable));

        // The layout's own children, put aside while a StateView is shown in their place.
        private static readonly BindableProperty OwnChildrenProperty = BindableProperty.CreateAttached(
            "OwnChildren", typeof(List<View>), typeof(StateLayout), null);

        public static IList<StateView> GetStateViews(BindableObject bindable) => (IList<StateView>)bindable.GetValue(StateViewsProperty);

        public static LayoutState GetCurrentState(BindableObject bindable) => (LayoutState)bindable.GetValue(CurrentStateProperty);

        public static void SetCurrentState(BindableObject bindable, LayoutState value) => bindable.SetValue(CurrentStateProperty, value);

        private static void Update(BindableObject bindable)
        {
            if (!(bindable is Layout<View> layout))
            {
                return;
            }

            var views = GetStateViews(layout);
            var state = GetCurrentState(layout);
            // Custom matches the first StateView keyed Custom; the toolkit also compares a custom
            // state key, which this stub has no property for.
            var match = state == LayoutState.None ? null : views.FirstOrDefault(v => v.StateKey == state);
            var own = (List<View>)layout.GetValue(OwnChildrenProperty);

            if (match != null)
            {
                if (own == null)
                {
                    own = layout.Children.Where(c => !(c is StateView view && views.Contains(view))).ToList();
                    layout.SetValue(OwnChildrenProperty, own);
                }

                if (layout.Children.Count != 1 || layout.Children[0] != match)
                {
                    layout.Children.Clear();
                    layout.Children.Add(match);
                }
            }
            else if (own != null)
            {
                // No StateView for this state: the layout's own children come back, as in the toolkit.
                layout.SetValue(OwnChildrenProperty, null);
                layout.Children.Clear();
                foreach (var child in own)
                {
                    layout.Children.Add(child);
                }
            }
        }
    }
}
