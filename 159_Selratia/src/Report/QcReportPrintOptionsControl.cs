/*
 * Shows three QC print-option editors: a default one and two user options. If the persistence
 * manager isn't initialized, the two user groups are hidden and disabled, and the scroll minimum
 * drops to zero so no blank space is left.
 */
using System.Drawing;
using Selratia.BusinessLayer;

namespace Selratia.Report
{
    public partial class QcReportPrintOptionsControl : Selratia.Controls.UI.ScrollableDockControl
    {
        public QcReportPrintOptionsControl()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            if (!SelratiaPersistenceManager.IsInitialized)
            {
                MinimumScrollSize = new Size(0, 0);
                groupControlQcUser1.Visible = false;
                groupControlQcUser1.Enabled = false;
                groupControlQcUser2.Visible = false;
                groupControlQcUser2.Enabled = false;
            }
        }

        public bool AcceptData()
        {
            // `&&` stops at the first editor that returns false, so later editors are not asked.
            return qcPrinterSettingsControl.AcceptData()
                && qcPrinterSettingsControlUser1.AcceptData()
                && qcPrinterSettingsControlUser2.AcceptData();
        }
    }
}
