/*
 * Shows the data browser limited to standard and catalog folders. OK or a double-click loads the
 * selected SampleDS into SampleBO and closes the dialog with OK, and Cancel closes it through the
 * button's DialogResult. SampleBO must be assigned before OK is used.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Images;

namespace Selratia.RecipeCalculation.PopupDialogs
{
	/// <summary>
	/// Lets the user pick a shade (a standard or catalog shade) from the data browser; OK loads it
	/// into SampleBO, so the recipe calculation takes it as its standard.
	/// </summary>
	public class SelectShadesForm : RootForm2
	{
		private CtrlDataBrowser ctrlDataBrowser;
		private PanelControl panelButtons;
		private SimpleButton okButton;
		private SimpleButton cancelButton;
		private System.ComponentModel.IContainer components = null;

		public SelectShadesForm()
		{
			InitializeComponent();
			this.Icon = ImageLoader.Instance.GetCatalogIcon();
		}

		/// <summary>
		/// The sample the selected shade is loaded into.
		/// </summary>
		public SampleBO SampleBO { get; set; }

		private void SelectShadesForm_Load(object sender, EventArgs e)
		{
			// The browser is filled only at run time, not in the designer.
			if (!DesignMode)
			{
				ctrlDataBrowser.BrowseOnly(FolderType.Standard, FolderType.Catalog);
				ctrlDataBrowser.RefreshAll();
			}
		}

		private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
			// Double-clicking a shade acts as OK.
			if (e.SelectedSelratiaObject != null)
			{
				// Calls the OK handler directly, so double-clicking an entry that is not a
				// SampleDS also leaves the dialog open.
				okButton_Click(this, EventArgs.Empty);
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (!(ctrlDataBrowser.SelectedItem is SampleDS selected))
			{
				// Nothing (or no shade) selected: the dialog stays open.
				return;
			}
			// The selected entry goes through Samples.Reload before SampleBO takes it.
			SampleBO.Set(Samples.Reload(selected));
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (ctrlDataBrowser != null)
				{
					// Detaches the handler that InitializeComponent attached.
					ctrlDataBrowser.OnSelectGridItem -= new ColibriGridObjectEventHandler(ctrlDataBrowser_OnSelectGridItem);
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ctrlDataBrowser = new CtrlDataBrowser();
			this.panelButtons = new PanelControl();
			this.okButton = new SimpleButton();
			this.cancelButton = new SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctrlDataBrowser
			// 
			this.ctrlDataBrowser.Name = "ctrlDataBrowser";
			this.ctrlDataBrowser.Dock = DockStyle.Fill;
			this.ctrlDataBrowser.MultiSelect = false;
			this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser_OnSelectGridItem);
			// 
			// panelButtons
			// 
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Height = 40;
			this.panelButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelButtons.Controls.Add(this.okButton);
			this.panelButtons.Controls.Add(this.cancelButton);
			// 
			// okButton
			// 
			this.okButton.Name = "okButton";
			this.okButton.Text = "OK";
			this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.okButton.Location = new System.Drawing.Point(536, 8);
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "Cancel";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cancelButton.Location = new System.Drawing.Point(617, 8);
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			// 
			// SelectShadesForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(700, 500);
			this.Controls.Add(this.ctrlDataBrowser);
			this.Controls.Add(this.panelButtons);
			this.Name = "SelectShadesForm";
			this.Text = "Select shade";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.SelectShadesForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).EndInit();
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
