/*
 * Holds one group of toppings with a per-group usage cap, for data binding through Prism's
 * BindableBase. ProductViewModel calls CheckSoldOutStatus on each group to refresh topping
 * availability and Clone to give each product copy its own topping objects.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Products
{
    public class ToppingGroupViewModel : BindableBase
    {
        private long _id;
        private string _name;
        private int _maximumUsage;
        private ObservableCollection<ToppingViewModel> _toppings;

        public long Id
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value) return;
                _name = value;
                OnPropertyChanged();
            }
        }

        public int MaximumUsage
        {
            get => _maximumUsage;
            set
            {
                if (_maximumUsage == value) return;
                _maximumUsage = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ToppingViewModel> Toppings
        {
            get => _toppings;
            set
            {
                if (_toppings == value) return;
                _toppings = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only toppings with both bounds set are rewritten, sold out strictly between start and
        /// end; others keep their flag. Toppings must be set before this is called.
        /// </summary>
        public void CheckSoldOutStatus()
        {
            foreach (var entity in Toppings)
            {
                if (entity.InvalidStartTime != null && entity.InvalidEndTime != null)
                {
                    entity.IsSoldOut = DateTime.Now > entity.InvalidStartTime && DateTime.Now < entity.InvalidEndTime;
                }
            }
        }

        /// <summary>
        /// Builds new ToppingViewModel objects, so the copy's quantities and flags change
        /// independently of this group; resetQuantity true starts every topping at 0, while false
        /// keeps the current counts.
        /// </summary>
        public ToppingGroupViewModel Clone(bool resetQuantity = false)
        {
            return new ToppingGroupViewModel
            {
                Id = Id,
                MaximumUsage = MaximumUsage,
                Name = Name,
                Toppings = new ObservableCollection<ToppingViewModel>(Toppings.Select(topping => new ToppingViewModel
                {
                    Id = topping.Id,
                    IsCheckboxVisible = topping.IsCheckboxVisible,
                    IsReachGroupLimit = topping.IsReachGroupLimit,
                    MaximumUsage = topping.MaximumUsage,
                    Name = topping.Name,
                    Price = topping.Price,
                    Vat = topping.Vat,
                    InvalidEndTime = topping.InvalidEndTime,
                    InvalidStartTime = topping.InvalidStartTime,
                    IsSoldOut = topping.IsSoldOut,
                    Quantity = resetQuantity ? 0 : topping.Quantity
                }))
            };
        }
    }
}
