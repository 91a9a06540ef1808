/*
 * Column collection whose factory creates ColibriGridColumn instances instead of plain GridColumn,
 * so new columns carry the PercentageOfHeaderInBestFit setting.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.XtraGrid
{
    internal class ColibriGridColumnCollection : GridColumnCollection
    {
        public ColibriGridColumnCollection(ColumnView view)
            : base(view)
        {
        }

        protected override GridColumn CreateColumn()
        {
            return new ColibriGridColumn();
        }
    }
}
