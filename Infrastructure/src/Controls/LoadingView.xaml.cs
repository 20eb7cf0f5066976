using Xamarin.Forms;

namespace Infrastructure.Controls
{
	public partial class LoadingView : ContentView
	{
		public LoadingView()
		{
			InitializeComponent();
		}

		private bool _isRotating;

		protected override void OnParentSet()
		{
			base.OnParentSet();

			if (Parent != null && !_isRotating)
				RotateImage();
		}

		/// <summary>
		/// Runs while the view has a parent. Each cycle takes 2000 ms: 1000 to turn to 360° and 1000
		/// to turn back to 0.
		/// </summary>
		private async void RotateImage()
		{
			_isRotating = true;
			while(Parent != null)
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
			_isRotating = false;
		}
	}
}
