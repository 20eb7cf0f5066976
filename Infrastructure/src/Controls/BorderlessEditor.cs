/*
 * An Editor subclass with no added members. Its constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    public class BorderlessEditor : Editor
    {
        public BorderlessEditor() : base()
        {
        }
    }
}
