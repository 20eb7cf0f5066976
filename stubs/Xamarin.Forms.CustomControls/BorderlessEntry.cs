// Stand-in for Xamarin.Forms.CustomControls: BorderlessEntry is an Entry (only the platform renderer drops the underline).
namespace Xamarin.Forms.CustomControls.Entries
{
    public class BorderlessEntry : Entry
    {
    }
}
