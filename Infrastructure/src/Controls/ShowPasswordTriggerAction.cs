using Xamarin.Forms;

namespace Infrastructure.Controls
{
    /// <summary>
    /// The show/hide button's action in EntryLayout: each click flips HidePassword, which hides or
    /// shows Entry's text.
    /// </summary>
    public class ShowPasswordTriggerAction : TriggerAction<ImageButton>
    {
        private bool _hidePassword;

        public Entry Entry { get; set; }

        public bool HidePassword
        {
            get => _hidePassword;
            set
            {
                _hidePassword = value;
                if (Entry != null)
                {
                    Entry.IsPassword = value;
                }
            }
        }

        protected override void Invoke(ImageButton sender)
        {
            HidePassword = !HidePassword;
        }
    }
}
