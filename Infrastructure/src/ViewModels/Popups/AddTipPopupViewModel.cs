/*
 * Lets the user type a tip as text, checks it against the order total received on navigation, and
 * returns the tip's absolute value as the popup result. Typed text lands in TipValueSting. The
 * OnPropertyChanged override parses it into TipValue and updates two flags, and SetTipCommand
 * watches those properties to enable or disable itself. Initialize must supply the total first:
 * Total starts at zero, and then only a zero tip passes.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Popups
{
    public class AddTipPopupViewModel : BasePopupPageViewModel<decimal, decimal?>
    {
        public static string PageName { get; } = "AddTipPopup";

        public AddTipPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
            // Enabled only when the text parsed and the tip's magnitude does not exceed the total.
            // With Total 20, "-5" enables it (Abs gives 5) and "25" disables it. ObservesProperty
            // re-evaluates this whenever any of the three listed properties raises a change.
            SetTipCommand = new DelegateCommand(OnSetTip, () => Math.Abs(TipValue) <= Total && IsTipsHaveCorrectValue)
                .ObservesProperty(() => TipValue)
                .ObservesProperty(() => Total)
                .ObservesProperty(() => IsTipsHaveCorrectValue);
        }

        #region -- Public properties --

        public ICommand SetTipCommand { get; }

        private decimal _tipValue;
        public decimal TipValue
        {
            get => _tipValue;
            set
            {
                if (Decimal.Equals(_tipValue, value))
                {
                    return;
                }

                _tipValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raw text bound to the input field. Each change to it drives parsing in the
        /// OnPropertyChanged override.
        /// </summary>
        private string _tipValueSting;
        public string TipValueSting
        {
            get => _tipValueSting;
            set
            {
                if (String.Equals(_tipValueSting, value, StringComparison.Ordinal))
                {
                    return;
                }

                _tipValueSting = value;
                OnPropertyChanged();
            }
        }

        private bool _isTipsHaveCorrectValue;
        public bool IsTipsHaveCorrectValue
        {
            get => _isTipsHaveCorrectValue;
            set
            {
                if (_isTipsHaveCorrectValue == value)
                {
                    return;
                }

                _isTipsHaveCorrectValue = value;
                OnPropertyChanged();
            }
        }

        private string _totalString;
        public string TotalString
        {
            get => _totalString;
            set
            {
                if (String.Equals(_totalString, value, StringComparison.Ordinal))
                {
                    return;
                }

                _totalString = value;
                OnPropertyChanged();
            }
        }

        private decimal _total;
        public decimal Total
        {
            get => _total;
            set
            {
                if (Decimal.Equals(_total, value))
                {
                    return;
                }

                _total = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when the entered tip's magnitude exceeds the total. It is recomputed on every text
        /// change.
        /// </summary>
        private bool _isTipsMoreThanAmountText;
        public bool IsTipsMoreThanAmountText
        {
            get => _isTipsMoreThanAmountText;
            set
            {
                if (_isTipsMoreThanAmountText == value)
                {
                    return;
                }

                _isTipsMoreThanAmountText = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The total arrives under the key "Decimal". Without it, Total and TotalString keep
            // their defaults.
            if (parameters.TryGetValue("Decimal", out decimal total))
            {
                Total = total;
                // N2 gives two decimals with culture grouping, so 1234.5 shows as "$1,234.50"
                // under en-US, after the localized "total_is" text.
                TotalString = $"{Localization["total_is"]} ${total:N2}";
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // Only TipValueSting changes are handled, so the property changes raised inside this
            // branch do not re-enter it.
            if (args.PropertyName == nameof(TipValueSting))
            {
                // Parsing uses the current culture. If it fails, TipValue keeps its previous
                // number, so the over-total flag below is computed from the last valid tip.
                IsTipsHaveCorrectValue = Decimal.TryParse(TipValueSting, out decimal tipValue);
                if (IsTipsHaveCorrectValue)
                {
                    TipValue = tipValue;
                }

                IsTipsMoreThanAmountText = Math.Abs(TipValue) > Total;
            }
        }

        #endregion

        #region -- Private helpers -- 

        private async void OnSetTip()
        {
            // Repeats the command's guard, so a tip larger than the total is never returned.
            if (Math.Abs(TipValue) > Total)
            {
                return;
            }

            await NavigationService.GoBackAsync();

            // A negative entry such as -5 comes back as 5.
            SetResult(Math.Abs(TipValue));
        }

        #endregion
    }
}
