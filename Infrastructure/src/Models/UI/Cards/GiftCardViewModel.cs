/*
 * Defines a gift card view model with value, pricing, image and selection fields, and a named
 * group type that holds several of these cards. Each setter returns early on an equal value and
 * raises change notification only when the stored value actually changes. A group copies the
 * caller's list twice: once into itself as a List and once into an ObservableCollection exposed as
 * Cards. Both copies start with the same card instances, so edits to a card show up through either
 * copy. Adding or removing cards in one copy does not change the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infrastructure.Enums;

namespace Infrastructure.Models.UI.Cards
{
    /// <summary>
    /// Being a List with a GroupName lets a grouped list view treat each group as a header plus its
    /// items.
    /// </summary>
    public class GiftCardGroupModel : List<GiftCardViewModel>
    {
        public string GroupName { get; }
        public ObservableCollection<GiftCardViewModel> Cards { get; }

        /// <summary>
        /// The base List constructor copies the elements and throws ArgumentNullException when list
        /// is null. Cards then takes a second, independent copy, giving the group three separate
        /// collections that share the same card objects.
        /// </summary>
        public GiftCardGroupModel(string name, List<GiftCardViewModel> list) : base(list)
        {
            GroupName = name;
            Cards = new ObservableCollection<GiftCardViewModel>(list);
        }
    }

    public class GiftCardViewModel : BaseCardViewModel
    {
        private int _pin;
        private decimal _faceValue;
        /// <summary>
        /// Stored apart from FaceValue; nothing in this class derives one from the other, so each
        /// must be set on its own.
        /// </summary>
        private string _faceValueString;
        private decimal _retailCost;
        private int _imageCatalogId;
        private string _imageSource;
        private int _minValue;
        private int _maxValue;
        private bool _isFixedValue;
        private bool _isPrimary;
        private DateTime _selectionDateTime;

        public int Pin
        {
            get => _pin;
            set
            {
                if (_pin == value) return;
                _pin = value;
                OnPropertyChanged(nameof(Pin));
            }
        }

        public decimal FaceValue
        {
            get => _faceValue;
            set
            {
                // Decimal equality is numeric, so changing 1.0m to 1.00m counts as no change and
                // raises nothing, even though the two values print differently.
                if (decimal.Equals(_faceValue, value)) return;
                _faceValue = value;
                OnPropertyChanged(nameof(FaceValue));
            }
        }

        public string FaceValueString
        {
            get => _faceValueString;
            set
            {
                if (string.Equals(_faceValueString, value, StringComparison.Ordinal)) return;
                _faceValueString = value;
                OnPropertyChanged(nameof(FaceValueString));
            }
        }

        public decimal RetailCost
        {
            get => _retailCost;
            set
            {
                if (decimal.Equals(_retailCost, value)) return;
                _retailCost = value;
                OnPropertyChanged(nameof(RetailCost));
            }
        }

        public int ImageCatalogId
        {
            get => _imageCatalogId;
            set
            {
                if (_imageCatalogId == value) return;
                _imageCatalogId = value;
                OnPropertyChanged(nameof(ImageCatalogId));
            }
        }

        public string ImageSource
        {
            get => _imageSource;
            set
            {
                if (string.Equals(_imageSource, value, StringComparison.Ordinal)) return;
                _imageSource = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        public int MinValue
        {
            get => _minValue;
            set
            {
                if (_minValue == value) return;
                _minValue = value;
                OnPropertyChanged(nameof(MinValue));
            }
        }

        public int MaxValue
        {
            get => _maxValue;
            set
            {
                if (_maxValue == value) return;
                _maxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }

        public bool IsFixedValue
        {
            get => _isFixedValue;
            set
            {
                if (_isFixedValue == value) return;
                _isFixedValue = value;
                OnPropertyChanged(nameof(IsFixedValue));
            }
        }

        public bool IsPrimary
        {
            get => _isPrimary;
            set
            {
                if (_isPrimary == value) return;
                _isPrimary = value;
                OnPropertyChanged(nameof(IsPrimary));
            }
        }

        public DateTime SelectionDateTime
        {
            get => _selectionDateTime;
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so the same instant
                // reassigned as local instead of UTC raises no notification.
                if (DateTime.Equals(_selectionDateTime, value)) return;
                _selectionDateTime = value;
                OnPropertyChanged(nameof(SelectionDateTime));
            }
        }
    }
}
