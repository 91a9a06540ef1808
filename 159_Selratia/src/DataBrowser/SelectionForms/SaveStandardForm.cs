/*
 * Modal dialog for saving a standard, with text boxes for a name and an ID and an embedded data
 * browser over catalogs and standards for picking the target folder. The owner subscribes to
 * ValidateSelection and SaveButtonClicked: Save raises the first, and only if no handler cancels
 * does it raise the second and close with OK, so the owner's save runs while the form is still
 * open. StandardName and StandardID read and write the text boxes directly, and FolderID is
 * recomputed from the browser's current selection on every read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Filtering.Templates;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Grid.Selection;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Selratia.DataBrowser.SelectionForms
{
	public class SaveStandardForm : RootForm2
	{
		/// <summary>
		/// Handlers set Cancel to true to block the save and keep the dialog open.
		/// </summary>
		public event CancelEventHandler ValidateSelection;
		public event EventHandler SaveButtonClicked;

		internal CtrlDataBrowser ctrlDataBrowser;

		private SimpleButton simpleButtonSave;
		private SimpleButton simpleButtonCancel;
		private TextEdit textEditStandardName;
		private LabelControl label1;
		private PanelControl panelControlDataBrowser;
		LabelControl label2;
		TextEdit textEditStandardID;
		private System.ComponentModel.Container components;

		public SaveStandardForm()
		{
			InitializeComponent();

			ImageLoader imageLoader = ImageLoader.Instance;
			this.Icon = imageLoader.GetTintingIcon();
		}

		private void simpleButtonSave_Click(object sender, EventArgs e)
		{
			// The wait cursor covers both event handlers and is reset at the end whether or not
			// validation passed.
			this.Cursor = Cursors.WaitCursor;
			System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs();
			if (this.ValidateSelection != null)
			{
				this.ValidateSelection(this, ce);
			}
			if (!ce.Cancel)
			{
				if (this.SaveButtonClicked != null)
				{
					// Passes null as the EventArgs, so handlers must not use their second
					// argument.
					this.SaveButtonClicked(this, null);
				}
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			this.Cursor = Cursors.Default;
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			// Only sets DialogResult; on a modal form that alone closes it.
			this.DialogResult = DialogResult.Cancel;
		}

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string StandardName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.textEditStandardName.Text; }
			[System.Diagnostics.DebuggerStepThrough]
			set { this.textEditStandardName.Text = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string StandardID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.textEditStandardID.Text; }
			[System.Diagnostics.DebuggerStepThrough]
			set { this.textEditStandardID.Text = value; }
		}

		public Guid FolderID
		{
			get 
			{
				// Returns Guid.Empty when nothing or a non-folder item is selected in the tree, so
				// callers should treat Guid.Empty as no folder chosen.
				FolderDS.FolderRow folder = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
				if (folder != null)
				{
					return folder.Folder_OID;
				}
				return Guid.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveStandardForm));
			this.textEditStandardName = new DevExpress.XtraEditors.TextEdit();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.ctrlDataBrowser = new DataBrowser.CtrlDataBrowser();
			this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.panelControlDataBrowser = new DevExpress.XtraEditors.PanelControl();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.textEditStandardID = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.textEditStandardName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControlDataBrowser)).BeginInit();
			this.panelControlDataBrowser.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditStandardID.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// textEditStandardName
			// 
			resources.ApplyResources(this.textEditStandardName, "textEditStandardName");
			this.textEditStandardName.Name = "textEditStandardName";
			this.textEditStandardName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
			this.textEditStandardName.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// ctrlDataBrowser
			// 
			resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
			this.ctrlDataBrowser.BrowseCatalog = true;
			this.ctrlDataBrowser.BrowseStandard = true;
			this.ctrlDataBrowser.FolderTypeToSelect = FolderType.Unknown;
			this.ctrlDataBrowser.Name = "ctrlDataBrowser";
			this.ctrlDataBrowser.PreferPredictedInPreview = false;
			this.ctrlDataBrowser.SelectedTreeItem = null;
			// 
			// simpleButtonSave
			// 
			resources.ApplyResources(this.simpleButtonSave, "simpleButtonSave");
			this.simpleButtonSave.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
			this.simpleButtonSave.Name = "simpleButtonSave";
			this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
			this.simpleButtonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
			this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
			// 
			// panelControlDataBrowser
			// 
			resources.ApplyResources(this.panelControlDataBrowser, "panelControlDataBrowser");
			this.panelControlDataBrowser.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControlDataBrowser.Controls.Add(this.ctrlDataBrowser);
			this.panelControlDataBrowser.LookAndFeel.UseDefaultLookAndFeel = true;
			this.panelControlDataBrowser.Name = "panelControlDataBrowser";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textEditStandardID
			// 
			resources.ApplyResources(this.textEditStandardID, "textEditStandardID");
			this.textEditStandardID.Name = "textEditStandardID";
			this.textEditStandardID.TabStop = false;
			// 
			// SaveStandardForm
			// 
			this.Appearance.Options.UseBackColor = true;
			this.CancelButton = this.simpleButtonCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textEditStandardID);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panelControlDataBrowser);
			this.Controls.Add(this.textEditStandardName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.simpleButtonCancel);
			this.Controls.Add(this.simpleButtonSave);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveStandardForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.textEditStandardName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControlDataBrowser)).EndInit();
			this.panelControlDataBrowser.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textEditStandardID.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
