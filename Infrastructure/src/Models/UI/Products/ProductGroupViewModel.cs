/*
 * Holds a named group of products for binding, with HasProducts reporting whether the group
 * contains any.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Products
{
    public class ProductGroupViewModel : BindableBase
    {
        long _id;
        string _name;
        /// <summary>
        /// Starts as an empty collection, so HasProducts on a new group reads false instead of
        /// failing.
        /// </summary>
        ObservableCollection<ProductViewModel> _products = new ObservableCollection<ProductViewModel>();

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
                if (string.Equals(_name, value)) return;
                _name = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProductViewModel> Products
        {
            get => _products;
            set
            {
                if ( Equals(_products, value)) return;
                _products = value;
                // Only replacing the collection raises HasProducts; adding to or removing from the
                // current collection does not announce a change.
                OnPropertyChanged(nameof(HasProducts));
                OnPropertyChanged();
            }
        }

        public bool HasProducts => Products.Any();
    }
}
