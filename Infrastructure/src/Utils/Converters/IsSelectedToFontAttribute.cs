/*
 * Turns a selection flag into bold for true and no font attribute for false, through the shared
 * bool converter base.
 */
using Infrastructure.Utils.Converters.Abstract;
using Xamarin.Forms;

namespace Infrastructure.Utils.Converters
{
    public class IsSelectedToFontAttribute : BaseBoolToValueConverter<FontAttributes>
    {
        public IsSelectedToFontAttribute() : base(FontAttributes.Bold, FontAttributes.None)
        {
        }
    }
}
