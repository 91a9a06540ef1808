/*
 * Shows three recipe print-option editors: a default one and two user options. If the persistence
 * manager isn't initialized, the two user groups are hidden and disabled. Unlike the QC control,
 * it keeps its 324 by 491 scroll minimum.
 */
using Selratia.BusinessLayer;

namespace Selratia.Report
{
    public partial class RecipeReportPrintOptionsControl : Selratia.Controls.UI.ScrollableDockControl
    {
        public RecipeReportPrintOptionsControl()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            if (!SelratiaPersistenceManager.IsInitialized)
            {
                groupControlRecipeUser1.Visible = false;
                groupControlRecipeUser1.Enabled = false;
                groupControlRecipeUser2.Visible = false;
                groupControlRecipeUser2.Enabled = false;
            }
        }

        public bool AcceptData()
        {
            // Checked in order default, user 1, user 2, stopping at the first false.
            return recipePrinterSettingsControl.AcceptData()
                && recipePrinterSettingsControlUser1.AcceptData()
                && recipePrinterSettingsControlUser2.AcceptData();
        }
    }
}
