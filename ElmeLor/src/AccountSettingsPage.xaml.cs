/*
 * Xamarin.Forms page whose constructor only loads the controls declared in its XAML markup.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    public partial class AccountSettingsPage : ElmeLor.Views.Pages.Base.BaseContentPage
    {
		public AccountSettingsPage ()
		{
			InitializeComponent ();
		}
	}
}
