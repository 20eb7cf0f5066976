/*
 * Bindable hot-or-cold option whose display Name comes from the TemperatureToFriendlyName
 * extension on IsHot. Setting IsSelected to true raises OnSelectedChanged through a weak event
 * manager, with this model as both sender and argument. Setting it to false raises only
 * PropertyChanged.
 */
using System;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.Helpers;
using Infrastructure.Utils.Extensions;

namespace Infrastructure.Models.UI
{
    public class TemperatureViewModel : BindableBase
    {
        bool isHot;
        public bool IsHot
        {
            get => isHot;
            set
            {
                if (isHot == value)
                    return;

                isHot = value;
                // Name has no field, so it has to be notified whenever IsHot changes.
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged();
            }
        }

        public string Name => IsHot.TemperatureToFriendlyName();

        bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                // The early return above already filters equal values, so SetProperty here always
                // stores the value and notifies.
                SetProperty(ref _isSelected, value);
                if (value)
                    _selectedEventManager.RaiseEvent(this, this, nameof(OnSelectedChanged));
            }
        }

        public event EventHandler<TemperatureViewModel> OnSelectedChanged
        {
            add => _selectedEventManager.AddEventHandler(value);
            remove => _selectedEventManager.RemoveEventHandler(value);
        }
        /// <summary>
        /// The weak event manager keeps weak references to subscribers, so a subscriber that never
        /// unsubscribes can still be collected.
        /// </summary>
        readonly WeakEventManager<TemperatureViewModel> _selectedEventManager = new WeakEventManager<TemperatureViewModel>();
    }
}
