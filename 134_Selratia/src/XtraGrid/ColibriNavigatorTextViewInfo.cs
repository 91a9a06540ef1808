/*
 * When the owner is a ColibriControlNavigator, builds the navigator text from the grid's page
 * numbers instead of record numbers. It caches the text on the navigator and keeps the result-page
 * spin editor in step.
 */
using DevExpress.XtraEditors.ViewInfo;
using System;

namespace Selratia.XtraGrid
{
    public class ColibriNavigatorTextViewInfo : NavigatorTextViewInfo
    {
        public ColibriNavigatorTextViewInfo(ColibriNavigatorButtonsViewInfo viewInfo)
            : base(viewInfo)
        {
        }

        protected override string GetText(int currentRecord, int count)
        {
            if (base.Buttons.Owner is ColibriControlNavigator cNavigator)
            {
                // Rebuild only when the page or page count differs from the cache, or the cached
                // text is blank. For example, moving from page 2 to page 3 of 5 rebuilds the text,
                // while repaints on page 3 reuse it.
                if (cNavigator.NavPage != cNavigator.GridCurrentPage ||
                    cNavigator.NavMaxPages != cNavigator.GridMaxPages ||
                    String.IsNullOrWhiteSpace(cNavigator.NavText))
                {
	                cNavigator.NavText = base.GetText(cNavigator.GridCurrentPage, cNavigator.GridMaxPages);

                    var spinner = cNavigator.ResultPageSpinEdit;
                    if (spinner != null)
                    {
                        spinner.EditValue = cNavigator.GridCurrentPage;
                        spinner.Properties.MaxValue = cNavigator.GridMaxPages;
                    }

                    // Storing the grid values after the update lets the next call skip the
                    // rebuild.
                    cNavigator.NavMaxPages = cNavigator.GridMaxPages;
                    cNavigator.NavPage = cNavigator.GridCurrentPage;
                }
                return cNavigator.NavText;
            }
            return base.GetText(currentRecord, count);
        }
    }
}
