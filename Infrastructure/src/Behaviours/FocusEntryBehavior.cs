/*
 * Behaviour for an Entry that moves the cursor to the end of the text each time the entry gains
 * focus.
 */
using Xamarin.Forms;

namespace Infrastructure.Behaviours
{
    /// <summary>
    /// Puts the cursor after the text when the entry gets focus.
    /// </summary>
    public class FocusEntryBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Focused += OnFocused;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.Focused -= OnFocused;
            base.OnDetachingFrom(bindable);
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            var entry = (Entry)sender;
            // A null text puts the cursor at 0.
            entry.CursorPosition = entry.Text?.Length ?? 0;
        }
    }
}
