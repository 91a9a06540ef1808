/*
 * Buttons view info that swaps in ColibriNavigatorTextViewInfo, so the navigator text can show the
 * paging state.
 */
using DevExpress.XtraEditors.ViewInfo;

namespace Selratia.XtraGrid
{
    public class ColibriNavigatorButtonsViewInfo : NavigatorButtonsViewInfo
    {
        public ColibriNavigatorButtonsViewInfo(ColibriControlNavigatorButtons buttons)
            : base(buttons)
        {
        }

        protected override NavigatorTextViewInfo CreateTextViewInfo()
        {
            return new ColibriNavigatorTextViewInfo(this);
        }
    }
}
