using ElmeLor.Views.Pages.Base;

namespace ElmeLor.Views.Pages.Service
{
    public partial class ClaimPointsSuccessPage : BaseContentPage
    {
        public ClaimPointsSuccessPage()
        {
            // Shown after a claim succeeds; its one button runs the view model's DoneCommand.
            InitializeComponent();
        }
    }
}
