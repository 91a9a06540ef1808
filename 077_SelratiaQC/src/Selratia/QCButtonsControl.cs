/*
 * Hosts the designer-built QC panel with its drop-down buttons and sub-controls.
 */
namespace Selratia {
	public partial class QCButtonsControl : DevExpress.XtraEditors.XtraUserControl {
		public QCButtonsControl() {
			// Creates and lays out all designer fields, so it must run first.
			InitializeComponent();
		}
	}
}
