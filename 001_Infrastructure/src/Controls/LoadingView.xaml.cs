using Xamarin.Forms;

namespace Infrastructure.Controls
{
	public partial class LoadingView : ContentView
	{
		public LoadingView()
		{
			InitializeComponent();

			RotateImage();
		}

		/// <summary>
		/// Runs for the life of the view. Each cycle takes 2000 ms: 1000 to turn to 360° and 1000
		/// to turn back to 0.
		/// </summary>
		private async void RotateImage()
		{
			while(true)
			{
				await Image.RotateTo(
					360,
					1000,
					Easing.CubicInOut);

				await Image.RotateTo(
					0,
					1000,
					Easing.CubicInOut);
			}
		}
	}
}
