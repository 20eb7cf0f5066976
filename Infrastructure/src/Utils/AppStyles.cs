using Xamarin.Forms;

namespace Infrastructure.Utils
{
    public static class AppStyles
    {
        /// <summary>
        /// A colour from the application's resources (App.xaml), e.g. "PrimaryColor".
        /// </summary>
        public static Color GetColorFromResources(string key)
        {
            return (Color)Application.Current.Resources[key];
        }
    }
}
