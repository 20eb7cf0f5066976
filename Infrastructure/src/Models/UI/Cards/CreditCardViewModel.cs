/*
 * Extends the base card with the CVV, ZIP code and expiry text, and derives two display strings
 * from the stored fields. The constructor routes its arguments through the property setters, so
 * each assignment raises its own change notification.
 */
using System;

namespace Infrastructure.Models.UI.Cards
{
    public class CreditCardViewModel : BaseCardViewModel
    {
        private string _cvv;
        private string _zipCode;
        private string _expireDate;

        /// <summary>
        /// Number goes through the base setter, so it uses the same ordinal equality check as the
        /// fields declared here.
        /// </summary>
        public CreditCardViewModel(string number, string expireDate, string cvv, string zipCode)
        {
            Number = number;
            ExpireDate = expireDate;
            Cvv = cvv;
            ZipCode = zipCode;
        }

        /// <summary>
        /// Leaves every string at null until the setters fill them in.
        /// </summary>
        public CreditCardViewModel()
        {

        }

        /// <summary>
        /// Keeps only the last four characters. For example, 4111111111111111 gives *1111. A
        /// shorter number, such as the "-" of an order without payments, shows as it is.
        /// </summary>
        public string ShortNumber => Number.Length < 4 ? Number : "*" + Number.Substring(Number.Length - 4, 4);

        public string Cvv
        {
            get => _cvv;
            set
            {
                if (string.Equals(_cvv, value, StringComparison.Ordinal)) return;
                _cvv = value;
                OnPropertyChanged(nameof(Cvv));
            }
        }

        public string ZipCode
        {
            get => _zipCode;
            set
            {
                if (string.Equals(_zipCode, value, StringComparison.Ordinal)) return;
                _zipCode = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }

        public string ExpireDate
        {
            get => _expireDate;
            set
            {
                if (string.Equals(_expireDate, value, StringComparison.Ordinal)) return;
                _expireDate = value;
                // ExpireDateString is computed from ExpireDate, so its notification is raised here
                // as well; without it a bound expiry label would keep showing the old text.
                OnPropertyChanged(nameof(ExpireDateString));
                OnPropertyChanged(nameof(ExpireDate));
            }
        }

        /// <summary>
        /// Joins the localized "exp" text, a space and the raw ExpireDate; an ExpireDate of "MM/YY"
        /// yields that label followed by " MM/YY".
        /// </summary>
        public string ExpireDateString => Localization["exp"] + " " + ExpireDate;
    }
}
