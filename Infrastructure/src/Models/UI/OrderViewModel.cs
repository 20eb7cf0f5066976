/*
 * Bindable view model for one order: its status, store, payment card, cart promo, product list,
 * money amounts, creation date, pickup time and gift cards. Each setter returns early on an equal
 * value and otherwise raises PropertyChanged. Setters whose value feeds a computed property raise
 * that property too: Status for StatusString, StatusImage and IsCanceled, CartPromo for
 * HasCartPromo, and PickupTime for PickupTimeString. The amounts are stored as given; none is
 * derived from the others here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infrastructure.Enums;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Models.UI.Products;
using Infrastructure.Utils.Extensions;

namespace Infrastructure.Models.UI;

public class OrderViewModel : TappableViewModel
{
    private string _id;
    private OrderStatusEnum _status;
    private StoreViewModel _store;
    private CreditCardViewModel _paymentMethod;
    private PromoViewModel _cartPromo;
    private List<ProductViewModel> _products;
    private decimal _total;
    private decimal _tax;
    private decimal _tip;
    private decimal _promo;
    private DateTime _createdDate;
    private string _pickupTime;
    private decimal _productsDiscount;
    private List<GiftCardShortDto> _giftCards;

    public string Id
    {
        get => _id;
        set
        {
            if (string.Equals(_id, value, StringComparison.Ordinal))
            {
                return;
            }

            _id = value;
            OnPropertyChanged(nameof(Id));
        }
    }

    public OrderStatusEnum Status
    {
        get => _status;
        set
        {
            if (_status == value)
            {
                return;
            }

            _status = value;
            // The three computed properties read Status and have no backing fields, so each must
            // be raised here or bound views keep showing the old status. The event for Status
            // itself is raised last.
            OnPropertyChanged(nameof(StatusString));
            OnPropertyChanged(nameof(StatusImage));
            OnPropertyChanged(nameof(IsCanceled));
            OnPropertyChanged(nameof(Status));
        }
    }

    /// <summary>
    /// The label comes from ToFriendlyName, which is given DescriptionAttribute as the attribute
    /// type to read from the enum member.
    /// </summary>
    public string StatusString => Status.ToFriendlyName(typeof(DescriptionAttribute));

    public string StatusImage => Status.ToOrderImage();

    /// <summary>
    /// True only for Canceled. Every other status gives false.
    /// </summary>
    public bool IsCanceled => Status == OrderStatusEnum.Canceled;

    /// <summary>
    /// This flips only when CartPromo moves between null and a non-null value, which is why the
    /// CartPromo setter raises it.
    /// </summary>
    public bool HasCartPromo => CartPromo != null;

    public StoreViewModel Store
    {
        get => _store;
        set
        {
            if (Equals(_store, value))
            {
                return;
            }

            _store = value;
            OnPropertyChanged(nameof(Store));
        }
    }

    public CreditCardViewModel PaymentMethod
    {
        get => _paymentMethod;
        set
        {
            if (Equals(_paymentMethod, value))
            {
                return;
            }

            _paymentMethod = value;
            OnPropertyChanged(nameof(PaymentMethod));
        }
    }

    public PromoViewModel CartPromo
    {
        get => _cartPromo;
        set
        {
            if (Equals(_cartPromo, value))
            {
                return;
            }

            _cartPromo = value;
            OnPropertyChanged(nameof(HasCartPromo));
            OnPropertyChanged(nameof(CartPromo));
        }
    }
    
    public List<ProductViewModel> Products
    {
        get => _products;
        set
        {
            // Lists compare by reference here. Adding to or removing from the same list raises
            // nothing, so bound views see a changed product list only when a different list
            // instance is assigned.
            if (Equals(_products, value))
            {
                return;
            }

            _products = value;
            OnPropertyChanged(nameof(Products));
        }
    }
    
    public decimal Total
    {
        get => _total;
        set
        {
            // decimal.Equals compares numeric value, so 1.0m and 1.00m count as equal. Assigning
            // one after the other raises no change, even though their default text forms differ.
            if (decimal.Equals(_total, value))
            {
                return;
            }

            _total = value;
            OnPropertyChanged(nameof(Total));
        }
    }
    
    public decimal Tax
    {
        get => _tax;
        set
        {
            if (decimal.Equals(_tax, value))
            {
                return;
            }

            _tax = value;
            OnPropertyChanged(nameof(Tax));
        }
    }
    
    public decimal Tip
    {
        get => _tip;
        set
        {
            if (decimal.Equals(_tip, value))
            {
                return;
            }

            _tip = value;
            OnPropertyChanged(nameof(Tip));
        }
    }
    
    public decimal Promo
    {
        get => _promo;
        set
        {
            if (decimal.Equals(_promo, value))
            {
                return;
            }

            _promo = value;
            OnPropertyChanged(nameof(Promo));
        }
    }
    
    public DateTime CreatedDate
    {
        get => _createdDate;
        set
        {
            // DateTime.Equals compares ticks and ignores Kind. The same clock time marked Utc and
            // marked Local counts as equal and raises nothing.
            if (DateTime.Equals(_createdDate, value))
            {
                return;
            }

            _createdDate = value;
            OnPropertyChanged(nameof(CreatedDate));
        }
    }
    
    public string PickupTime
    {
        get => _pickupTime;
        set
        {
            if (string.Equals(_pickupTime, value, StringComparison.Ordinal))
            {
                return;
            }

            _pickupTime = value;
            // PickupTimeString is computed from PickupTime, so it is raised before PickupTime
            // itself.
            OnPropertyChanged(nameof(PickupTimeString));
            OnPropertyChanged(nameof(PickupTime));
        }
    }

    public decimal ProductsDiscount
    {
        get => _productsDiscount;
        set
        {
            if (decimal.Equals(_productsDiscount, value))
            {
                return;
            }

            _productsDiscount = value;
            OnPropertyChanged(nameof(ProductsDiscount));
        }
    }

    public List<GiftCardShortDto> GiftCards
    {
        get => _giftCards;
        set
        {
            // As with Products, only a different list instance raises a change. Editing the
            // current list in place does not.
            if (Equals(_giftCards, value))
            {
                return;
            }

            _giftCards = value;
            OnPropertyChanged(nameof(GiftCards));
        }
    }

    /// <summary>
    /// A null or empty pickup time shows as "-". For example, "10:30" is shown as is, and ""
    /// becomes "-".
    /// </summary>
    public string PickupTimeString => !string.IsNullOrEmpty(PickupTime) ? PickupTime : "-";
}
