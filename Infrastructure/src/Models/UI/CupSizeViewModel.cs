/*
 * Represents one selectable cup size of a product, with a price, a hot flag and a display name
 * derived from the size. Setters skip unchanged values and notify bindings, and changing Size also
 * notifies SizeName. Setting IsSelected to true raises OnSelectedChanged through a weak event
 * manager, so subscribers are told of the selection without this model keeping them alive.
 */
using Infrastructure.Utils.Extensions;
using Prism.Mvvm;
using System;
using Xamarin.CommunityToolkit.Helpers;

namespace Infrastructure.Models.UI
{
    public class CupSizeViewModel : BindableBase
    {
        private bool _isSelected;
        /// <summary>
        /// Holds subscribers by weak reference, so a collected subscriber stops receiving the event
        /// without having to unsubscribe.
        /// </summary>
        private readonly WeakEventManager<CupSizeViewModel> _selectedEventManager;

        public CupSizeViewModel()
        {
            _selectedEventManager = new WeakEventManager<CupSizeViewModel>();
        }

        public event EventHandler<CupSizeViewModel> OnSelectedChanged
        {
            add => _selectedEventManager.AddEventHandler(value);
            remove => _selectedEventManager.RemoveEventHandler(value);
        }

        private int _size;

        public int Size
        {
            get => _size;
            set
            {
                if (_size == value)
                {
                    return;
                }

                _size = value;
                // SizeName is computed from Size and has no setter, so its change has to be
                // announced here for bound labels to refresh.
                OnPropertyChanged(nameof(SizeName));
                OnPropertyChanged();
            }
        }

        private string _productName;

        public string ProductName
        {
            get => _productName;
            set
            {
                if (string.Equals(_productName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _productName = value;
                OnPropertyChanged();
            }
        }

        public string SizeName => Size.ProductSizeToFriendlyName();

        private decimal _price;

        public decimal Price
        {
            get => _price;
            set
            {
                if (Equals(_price, value))
                {
                    return;
                }

                _price = value;
                OnPropertyChanged();
            }
        }

        private bool _isHot;

        public bool IsHot
        {
            get => _isHot;
            set
            {
                if (_isHot == value)
                {
                    return;
                }

                _isHot = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                
                // SetProperty stores the value and raises PropertyChanged for IsSelected before
                // the selection event fires, so handlers already see the new state.
                SetProperty(ref _isSelected, value);
                
                // Only selecting raises the event; deselecting notifies bindings but not
                // OnSelectedChanged subscribers.
                if (value)
                {
                    _selectedEventManager.RaiseEvent(this, this, nameof(OnSelectedChanged));
                }
            }
        }
    }
}
