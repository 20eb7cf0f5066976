/*
 * A BorderlessEntry subclass with no members of its own. Its constructor only calls the base
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.CustomControls.Entries;

namespace Infrastructure.Controls
{
    public class BorderlessNumericEntryWithDot : BorderlessEntry
    {
        public BorderlessNumericEntryWithDot() : base()
        {
        }
    }
}
