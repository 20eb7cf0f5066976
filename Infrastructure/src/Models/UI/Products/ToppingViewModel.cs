/*
 * Backs a selectable product topping with bindable fields built on Prism's BindableBase. Subtotal
 * has no backing field and is recomputed from Price and Quantity on every read, so the setters of
 * both inputs also raise a Subtotal notification to keep bound totals current. Every setter
 * returns early when the value is unchanged. The visibility, group-limit, sold-out and
 * invalid-time fields are stored as given, and nothing in this class derives one from another.
 */
using System;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Products
{
    public class ToppingViewModel : BindableBase
    {
        private long _id;
        private string _name;
        private decimal _price;
        private long _maximumUsage;
        private decimal _vat;
        private int _quantity;
        /// <summary>
        /// The checkbox starts visible and the group-limit flag starts cleared.
        /// </summary>
        private bool _isCheckboxVisible = true;
        private bool _isReachGroupLimit = false;
        private DateTime? _invalidStartTime;
        private DateTime? _invalidEndTime;
        private bool _isSoldOut;

        public long Id
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public decimal Price
        {
            get => _price;
            set
            {
                // Decimal comparison is numeric, so replacing a price of 2.0m with 2.00m raises
                // neither notification.
                if (decimal.Equals(_price, value)) return;
                _price = value;
                // Subtotal depends on Price, so its notification must go out too; otherwise a
                // bound total would keep the old product.
                OnPropertyChanged(nameof(Subtotal));
                OnPropertyChanged(nameof(Price));
            }
        }

        /// <summary>
        /// The int converts to decimal exactly. For example, a Price of 1.50 with a Quantity of 3
        /// gives 4.50, and a Quantity of 0 gives 0.
        /// </summary>
        public decimal Subtotal => Price * (decimal) Quantity;

        public long MaximumUsage
        {
            get => _maximumUsage;
            set
            {
                if (_maximumUsage == value) return;
                _maximumUsage = value;
                OnPropertyChanged(nameof(MaximumUsage));
            }
        }

        public decimal Vat
        {
            get => _vat;
            set
            {
                // Vat takes no part in Subtotal, so changing it raises only its own notification.
                if (decimal.Equals(_vat, value)) return;
                _vat = value;
                OnPropertyChanged(nameof(Vat));
            }
        }

        public int Quantity
        {
            get => _quantity;
            set
            {
                if (_quantity == value) return;
                _quantity = value;
                // Subtotal is raised for the same reason as in the Price setter, since a quantity
                // change alters the product.
                OnPropertyChanged(nameof(Subtotal));
                OnPropertyChanged(nameof(Quantity));
            }
        }

        public bool IsCheckboxVisible
        {
            get => _isCheckboxVisible;
            set 
            {
                if (_isCheckboxVisible == value) return;
                _isCheckboxVisible = value;
                OnPropertyChanged(nameof(IsCheckboxVisible));
            }
        }

        public bool IsReachGroupLimit 
        {
            get => _isReachGroupLimit;
            set
            {
                if (_isReachGroupLimit == value) return;
                _isReachGroupLimit = value;
                OnPropertyChanged(nameof(IsReachGroupLimit));
            }
        }

        public DateTime? InvalidStartTime 
        {
            get => _invalidStartTime;
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against any value as
                // different, so clearing a set time notifies, while clearing an already empty one
                // does not.
                if (Nullable.Equals(_invalidStartTime, value)) return;
                _invalidStartTime = value;
                OnPropertyChanged(nameof(InvalidStartTime));
            }
        }

        public DateTime? InvalidEndTime 
        {
            get => _invalidEndTime;
            set
            {
                if (Nullable.Equals(_invalidEndTime, value)) return;
                _invalidEndTime = value;
                OnPropertyChanged(nameof(InvalidEndTime));
            }
        }

        public bool IsSoldOut
        {
            get => _isSoldOut;
            set
            {
                if (_isSoldOut == value) return;
                _isSoldOut = value;
                OnPropertyChanged(nameof(IsSoldOut));
            }
        }
    }
}
