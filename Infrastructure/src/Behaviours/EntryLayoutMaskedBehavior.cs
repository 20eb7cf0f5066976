/*
 * Behaviour that reshapes the text of the inner entry named Entry of an EntryLayout each time it
 * changes, keeping only the digits and laying them into Mask.
 */
using System.Text;
using Infrastructure.Controls;
using Infrastructure.Utils.Extensions;
using Xamarin.Forms;

namespace Infrastructure.Behaviours
{
    /// <summary>
    /// Formats the typed digits into Mask, where each X takes one digit: "5551234567" with
    /// "(XXX) XXX-XXXX" becomes "(555) 123-4567".
    /// </summary>
    public class EntryLayoutMaskedBehavior : Behavior<EntryLayout>
    {
        public string Mask { get; set; }

        protected override void OnAttachedTo(EntryLayout bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.FindByName<Entry>("Entry").TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(EntryLayout bindable)
        {
            bindable.FindByName<Entry>("Entry").TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty text is left as it is, so deleting everything clears the field.
            if (string.IsNullOrEmpty(Mask) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            var digits = e.NewTextValue.OnlyNumbers();
            var masked = new StringBuilder();
            var index = 0;
            foreach (var symbol in Mask)
            {
                // The loop stops when the digits run out, so later mask symbols do not appear
                // early: "55512" gives "(555) 12". Digits beyond the last X are dropped:
                // "55512345678" gives "(555) 123-4567".
                if (index == digits.Length)
                {
                    break;
                }

                masked.Append(symbol == 'X' ? digits[index++] : symbol);
            }

            // Setting Text raises TextChanged again; that second pass finds the text already
            // masked and stops, so this comparison prevents endless recursion.
            if (e.NewTextValue != masked.ToString())
            {
                ((Entry)sender).Text = masked.ToString();
            }
        }
    }
}
