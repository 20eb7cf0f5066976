/*
 * Bindable offer that can be tapped. Each setter returns early when the value is unchanged and
 * otherwise raises PropertyChanged for itself. Strings are compared ordinally. Setting
 * ExpirationDate also notifies ExpirationDateString, so labels bound to the formatted text
 * refresh.
 */
using System;

namespace Infrastructure.Models.UI.Rewards
{
    public class OfferModel : TappableViewModel
    {
        int id;
        public int Id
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

        string key;
        public string Key
        {
            get => key;
            set
            {
                // Ordinal comparison means a change of letter case alone still counts as a change
                // and raises a notification.
                if (string.Equals(key, value, StringComparison.Ordinal))
                    return;

                key = value;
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

        string imageUrl;
        public string ImageUrl
        {
            get => imageUrl;
            set
            {
                if (string.Equals(imageUrl, value, StringComparison.Ordinal))
                    return;

                imageUrl = value;
                OnPropertyChanged();
            }
        }

        DateTime expirationDate;
        public DateTime ExpirationDate
        {
            get => expirationDate;
            set
            {
                if (DateTime.Equals(expirationDate, value))
                    return;

                expirationDate = value;
                // ExpirationDateString has no field or setter of its own, so without this
                // notification a bound label would keep showing the previous date.
                OnPropertyChanged(nameof(ExpirationDateString));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// DateTime.MaxValue is treated as having no expiry and shows the localized n_a entry. Any
        /// other date shows as a two-digit day, the full month name and a four-digit year, joined
        /// by hyphens. The month name follows the current culture.
        /// </summary>
        public string ExpirationDateString => ExpirationDate == DateTime.MaxValue ? Localization["n_a"] : $"{ExpirationDate:dd-MMMM-yyyy}";
    }
}
