using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Infrastructure.Behaviours
{
    /// <summary>
    /// Keeps the entry a money amount: digits with at most one dot and two decimals; other input
    /// is undone.
    /// </summary>
    public class MoneyDecimalEntryBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue) && !Regex.IsMatch(e.NewTextValue, @"^\d*\.?\d{0,2}$"))
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }
    }
}
