/*
 * Button collection for ColibriControlNavigator whose one change is creating
 * ColibriNavigatorButtonsViewInfo, which leads to the paging text.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;

namespace Selratia.XtraGrid
{
    public class ColibriControlNavigatorButtons : ControlNavigatorButtons
    {
        public ColibriControlNavigatorButtons(ColibriControlNavigator owner)
            : base(owner)
        {
        }

        protected override NavigatorButtonsViewInfo CreateViewInfo()
        {
            return new ColibriNavigatorButtonsViewInfo(this);
        }
    }
}
