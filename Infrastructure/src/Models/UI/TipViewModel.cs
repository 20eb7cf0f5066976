/*
 * Tappable tip option with an integer Amount, a decimal Value, flags for custom entry, selection
 * and value visibility, and display text. Each setter skips equal values and raises
 * PropertyChanged only for itself. Nothing here keeps Amount and Value consistent or clears
 * IsSelected on other options, so the owner must do that. A tap runs whatever TapCommandExecutor
 * the owner assigned.
 */
using System;

namespace Infrastructure.Models.UI
{
    public class TipViewModel : TappableViewModel
    {
        int amount;
        public int Amount
        {
            get => amount;
            set
            {
                if (amount == value)
                    return;

                amount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The field name value shadows the setter's implicit parameter. Inside the setter,
        /// this.value is the field and the bare value is the incoming one.
        /// </summary>
        decimal value;
        public decimal Value
        {
            // The getter has no parameter, so value here refers to the field.
            get => value;
            set
            {
                // Dropping the this. qualifier would compare the incoming value with itself, so
                // the setter would always return early and never store anything.
                if (decimal.Equals(this.value, value))
                    return;

                this.value = value;
                OnPropertyChanged();
            }
        }

        bool isCustom;
        public bool IsCustom
        {
            get => isCustom;
            set
            {
                if (isCustom == value)
                    return;

                isCustom = value;
                OnPropertyChanged();
            }
        }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                OnPropertyChanged();
            }
        }

        bool isValueVisible;
        public bool IsValueVisible
        {
            get => isValueVisible;
            set
            {
                if (isValueVisible == value)
                    return;

                isValueVisible = value;
                OnPropertyChanged();
            }
        }

        string tipText;
        public string TipText
        {
            get => tipText;
            set
            {
                if (string.Equals(tipText, value, StringComparison.Ordinal))
                    return;

                tipText = value;
                OnPropertyChanged();
            }
        }
    }
}
