/*
 * Bindable view model for one promotion: its code, texts, discount settings, usage counts,
 * validity dates, activation mode and the product groups it promotes or requires. Besides the
 * change-checked properties, it builds the discount's display text and computes how much a
 * discount takes off a price. DiscountString is rebuilt from ActionType, DiscountType and
 * DiscountValue, so each of those setters raises it. HasConditionArticles is raised when
 * ConditionGroups is replaced. GetPromoDiscount gives the capped discount for a price, and
 * GetPriceWithPromoDiscount subtracts it without going below zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Enums;
using Infrastructure.Models.Api.Promo;

namespace Infrastructure.Models.UI;

public class PromoViewModel : TappableViewModel
{
    private int _id;
    private string _code;
    private string _description;
    private string _imageUrl;
    private decimal _discountValue;
    private bool _isActivated;
    private decimal _minTransactionAmount;
    private decimal _maxPromotionAmount;
    private int _appliedCount;
    private int _maxPromotions;
    private int _availableToApplyCount;
    private int _freeArticlesCount;
    private bool _isPromoTypeFree;
    private DateTime _validFrom;
    private DateTime _validTo;
    private PromoActionEnum _actionType;
    private PromoDiscountTypeEnum _discountType;
    private PromoActivationModeEnum _activationMode;
    /// <summary>
    /// Both group lists start empty rather than null, so HasConditionArticles can be read before
    /// any groups are assigned. ConditionGroups must stay non-null for it, because it calls
    /// SelectMany on the list.
    /// </summary>
    private IList<PromoGroup> _promotionGroups = new List<PromoGroup>();
    private IList<PromoGroup> _conditionGroups = new List<PromoGroup>();

    public int Id
    {
        get => _id;
        set
        {
            if (_id == value)
            {
                return;
            }

            _id = value;
            OnPropertyChanged(nameof(Id));
        }
    }

    public string Code
    {
        get => _code;
        set
        {
            if (string.Equals(_code, value, StringComparison.Ordinal))
            {
                return;
            }

            _code = value;
            OnPropertyChanged(nameof(Code));
        }
    }

    public string Description
    {
        get => _description;
        set
        {
            if (string.Equals(_description, value, StringComparison.Ordinal))
            {
                return;
            }

            _description = value;
            OnPropertyChanged(nameof(Description));
        }
    }

    public string ImageUrl
    {
        get => _imageUrl;
        set
        {
            if (string.Equals(_imageUrl, value, StringComparison.Ordinal))
            {
                return;
            }

            _imageUrl = value;
            OnPropertyChanged(nameof(ImageUrl));
        }
    }

    public decimal DiscountValue
    {
        get => _discountValue;
        set
        {
            if (decimal.Equals(_discountValue, value))
            {
                return;
            }

            _discountValue = value;
            // DiscountString reads DiscountValue when formatting, so it is raised before
            // DiscountValue itself.
            OnPropertyChanged(nameof(DiscountString));
            OnPropertyChanged(nameof(DiscountValue));
        }
    }

    public bool IsActivated
    {
        get => _isActivated;
        set
        {
            if (_isActivated == value)
            {
                return;
            }

            _isActivated = value;
            OnPropertyChanged(nameof(IsActivated));
        }
    }

    public decimal MinTransactionAmount
    {
        get => _minTransactionAmount;
        set
        {
            if (decimal.Equals(_minTransactionAmount, value))
            {
                return;
            }

            _minTransactionAmount = value;
            OnPropertyChanged(nameof(MinTransactionAmount));
        }
    }

    public decimal MaxPromotionAmount
    {
        get => _maxPromotionAmount;
        set
        {
            if (decimal.Equals(_maxPromotionAmount, value))
            {
                return;
            }

            _maxPromotionAmount = value;
            OnPropertyChanged(nameof(MaxPromotionAmount));
        }
    }

    public int AppliedCount
    {
        get => _appliedCount;
        set
        {
            if (_appliedCount == value)
            {
                return;
            }

            _appliedCount = value;
            OnPropertyChanged(nameof(AppliedCount));
        }
    }

    public int MaxPromotions
    {
        get => _maxPromotions;
        set
        {
            if (_maxPromotions == value)
            {
                return;
            }

            _maxPromotions = value;
            OnPropertyChanged(nameof(MaxPromotions));
        }
    }

    public int AvailableToApplyCount
    {
        get => _availableToApplyCount;
        set
        {
            if (_availableToApplyCount == value)
            {
                return;
            }

            _availableToApplyCount = value;
            OnPropertyChanged(nameof(AvailableToApplyCount));
        }
    }

    public int FreeArticlesCount
    {
        get => _freeArticlesCount;
        set
        {
            if (_freeArticlesCount == value)
            {
                return;
            }

            _freeArticlesCount = value;
            OnPropertyChanged(nameof(FreeArticlesCount));
        }
    }

    public bool IsPromoTypeFree
    {
        get => _isPromoTypeFree;
        set
        {
            if (_isPromoTypeFree == value)
            {
                return;
            }

            _isPromoTypeFree = value;
            OnPropertyChanged(nameof(IsPromoTypeFree));
        }
    }

    public DateTime ValidFrom
    {
        get => _validFrom;
        set
        {
            if (DateTime.Equals(_validFrom, value))
            {
                return;
            }

            _validFrom = value;
            OnPropertyChanged(nameof(ValidFrom));
        }
    }

    public DateTime ValidTo
    {
        get => _validTo;
        set
        {
            if (DateTime.Equals(_validTo, value))
            {
                return;
            }

            _validTo = value;
            OnPropertyChanged(nameof(ValidTo));
        }
    }

    public PromoActionEnum ActionType
    {
        get => _actionType;
        set
        {
            if (_actionType == value)
            {
                return;
            }

            _actionType = value;
            // The action type picks which localized template DiscountString uses. DiscountType,
            // raised the same way below, picks how the number is written.
            OnPropertyChanged(nameof(DiscountString));
            OnPropertyChanged(nameof(ActionType));
        }
    }

    public PromoDiscountTypeEnum DiscountType
    {
        get => _discountType;
        set
        {
            if (_discountType == value)
            {
                return;
            }

            _discountType = value;
            OnPropertyChanged(nameof(DiscountString));
            OnPropertyChanged(nameof(DiscountType));
        }
    }

    public PromoActivationModeEnum ActivationMode
    {
        get => _activationMode;
        set
        {
            if (_activationMode == value)
            {
                return;
            }

            _activationMode = value;
            OnPropertyChanged(nameof(ActivationMode));
        }
    }

    public IList<PromoGroup> PromotionGroups
    {
        get => _promotionGroups;
        set
        {
            if (Equals(_promotionGroups, value))
            {
                return;
            }

            _promotionGroups = value;
            OnPropertyChanged(nameof(PromotionGroups));
        }
    }

    public IList<PromoGroup> ConditionGroups
    {
        get => _conditionGroups;
        set
        {
            if (Equals(_conditionGroups, value))
            {
                return;
            }

            _conditionGroups = value;
            // Raised only when the list instance is replaced. Items added to the existing list
            // raise no change here.
            OnPropertyChanged(nameof(HasConditionArticles));
            OnPropertyChanged(nameof(ConditionGroups));
        }
    }

    /// <summary>
    /// Rebuilt on every read with no caching, so it always reflects the current ActionType,
    /// DiscountType, DiscountValue and localization.
    /// </summary>
    public string DiscountString => GetDiscountString();

    /// <summary>
    /// True when at least one condition group holds at least one item. An empty list, or groups
    /// that all have empty Items, gives false.
    /// </summary>
    public bool HasConditionArticles =>
        ConditionGroups.SelectMany(x => x.Items)
            .Any();

    public decimal GetPriceWithPromoDiscount(decimal beforePromoPrice)
    {
        // The result is clamped at zero. For example, a fixed discount of 25 on a price of 20
        // gives -5, which is returned as 0.
        var afterPromoPrice = beforePromoPrice - GetPromoDiscount(beforePromoPrice);
        return afterPromoPrice < 0 ? 0 : afterPromoPrice;
    }

    public decimal GetPromoDiscount(decimal price)
    {
        // With Value, DiscountValue is a fixed amount whatever the price. With Percentage, it is a
        // percent of the price, so a price of 40 at 15 gives 6. Any other discount type gives no
        // discount.
        var possibleDiscount = DiscountType switch
        {
            PromoDiscountTypeEnum.Value => DiscountValue,
            PromoDiscountTypeEnum.Percentage => price * DiscountValue / 100,
            _ => 0
        };

        // A MaxPromotionAmount of 0 means no cap. Take a price of 200 at 10%: the discount is 20.
        // A cap of 15 returns 15, a cap of 0 returns 20, and a cap of exactly 20 returns 20.
        return MaxPromotionAmount == 0 || possibleDiscount <= MaxPromotionAmount
            ? possibleDiscount
            : MaxPromotionAmount;
    }

    private string GetDiscountString()
    {
        // Action types not listed below fall through the switch, so DiscountString is an empty
        // string for them.
        var discountString = string.Empty;

        switch (ActionType)
        {
            // The first three action types share the promo_off_item template. The formatted
            // discount is passed as its first format argument.
            case PromoActionEnum.DiscountToPromotedItems:
            case PromoActionEnum.SellTheChipestItems:
            case PromoActionEnum.OfferTheCheapestItems:
                discountString = string.Format(Localization["promo_off_item"], GetDiscountTypeString());
                break;

            // A transaction-level discount uses the promo_off_cart template, with the same
            // discount text as its argument.
            case PromoActionEnum.DiscountToTheTransaction:
                discountString = string.Format(Localization["promo_off_cart"], GetDiscountTypeString());
                break;
        }

        return discountString;
    }

    private string GetDiscountTypeString()
    {
        // Value gets a "$" prefix, so 5.50m becomes "$5.50". Percentage gets a "%" suffix, so 15m
        // becomes "15%". Other types show the bare number. Interpolation and ToString use the
        // current culture, so the decimal separator can differ between devices.
        var discountTypeString = DiscountType switch
        {
            PromoDiscountTypeEnum.Value => $"${DiscountValue}",
            PromoDiscountTypeEnum.Percentage => $"{DiscountValue}%",
            _ => DiscountValue.ToString()
        };

        return discountTypeString;
    }
}
