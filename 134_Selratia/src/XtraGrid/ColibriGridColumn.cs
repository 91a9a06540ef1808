/*
 * Grid column with one extra designer-visible setting: the percentage of the header width to
 * include in best-fit sizing. This type only stores the value, which defaults to 0.
 */
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;

namespace Selratia.XtraGrid
{
    public class ColibriGridColumn : GridColumn
    {
        private int percentageOfHeaderInBestFit;

        #region Gets or sets PercentageOfHeaderInBestFit
        [Description("Gets or sets the percentage of the column header width to be included in the 'Best Fit' calculation.")]
        [Category("OptionsColumn")]
        [DefaultValue(0)]
        public int PercentageOfHeaderInBestFit
        {
            get { return percentageOfHeaderInBestFit; }
            set { percentageOfHeaderInBestFit = value; }
        }
        #endregion
    }
}
