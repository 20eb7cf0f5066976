/*
 * Bindable transaction entry with id, date, title, description and total, plus two display strings
 * derived from them. The Date and TotalPrice setters notify DateString and TotalPriceString before
 * themselves, so bound labels refresh whenever the source changes.
 */
using System;

namespace Infrastructure.Models.UI
{
    public class TransactionViewModel : BaseUIViewModel
    {
        long id;
        public long Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged();
            }
        }

        DateTime date;
        public DateTime Date
        {
            get => date;
            set
            {
                if (DateTime.Equals(date, value))
                    return;
                
                date = value;
                // DateString has no field, so without this notification a bound label would keep
                // the old date.
                OnPropertyChanged(nameof(DateString));
                OnPropertyChanged();
            }
        }

        string title;
        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                    return;

                title = value;
                OnPropertyChanged();
            }
        }

        string description;
        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal))
                    return;

                description = value;
                OnPropertyChanged();
            }
        }

        decimal totalPrice;
        public decimal TotalPrice
        {
            get => totalPrice;
            set
            {
                if (decimal.Equals(totalPrice, value))
                    return;

                totalPrice = value;
                // TotalPriceString is computed on each read, so it must be notified here for bound
                // views to pick up a new total.
                OnPropertyChanged(nameof(TotalPriceString));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Prints a dollar sign, then the total with group separators and exactly two decimals. For
        /// example, 1234.5 gives $1,234.50 under an en-US culture and -1234.5 gives $-1,234.50. The
        /// separators follow the current culture.
        /// </summary>
        public string TotalPriceString => $@"${TotalPrice.ToString("#,0.00")}";
        /// <summary>
        /// Shows the full month name, a two-digit day and the year, then the localized at entry and
        /// a 12-hour time. hh pads the hour, so nine in the morning shows as 09:00 AM. tt shows the
        /// AM/PM designator, which is empty in cultures that have none.
        /// </summary>
        public string DateString => $@"{Date:MMMM dd, yyyy} {Localization["at"]} {Date:hh:mm tt}";
    }
}
