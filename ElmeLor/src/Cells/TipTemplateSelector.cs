using Infrastructure.Models.UI;
using Xamarin.Forms;

namespace ElmeLor.Views.Cells
{
    /// <summary>
    /// The checkout's tip list: the "other" tip, a zero tip, or a percentage of the order.
    /// </summary>
    public class TipTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _custom = new DataTemplate(typeof(CustomTipCell));
        private readonly DataTemplate _noTip = new DataTemplate(typeof(NoTipCell));
        private readonly DataTemplate _common = new DataTemplate(typeof(CommonTipCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var tip = (TipViewModel)item;
            return tip.IsCustom ? _custom : tip.Amount == 0 ? _noTip : _common;
        }
    }
}
