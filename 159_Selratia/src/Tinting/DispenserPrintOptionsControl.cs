/*
 * Shows a group of print options for one kind of dispenser print job: a printer, a report
 * template, and whether to show the printer dialog and the print preview. The stored print
 * settings are fetched lazily through the PrintSettings property, keyed by PrintSettingsType, so
 * that type must be set before the control loads. On Load the stored values are copied into the
 * editors. The two button handlers change the printer and the template, and AcceptData copies the
 * editor state back into the same cached settings object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.BusinessLayer;
using Selratia.DataBrowser.SelectionForms;
using Selratia.BusinessObject;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;

namespace Selratia.Tinting
{
	public class DispenserPrintOptionsControl : XtraUserControl
	{
		/// <summary>
		/// Cached template; while it is null, the ReportSettings getter keeps trying to load it
		/// from the stored template OID.
		/// </summary>
		private ReportSettingsImpl reportSettings;
		private PrintSettingsType printSettingsType;
		private PrintSettings printSettings;
		private System.ComponentModel.IContainer components;
		#region Autoinsert code
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.ButtonEdit buttonEditPrinter;
		private DevExpress.XtraEditors.CheckEdit checkEditShowPrintPreview;
		private DevExpress.XtraEditors.LabelControl labelControlPrinter;
		private DevExpress.XtraEditors.LabelControl labelControlTemplate;
		private DevExpress.XtraEditors.ButtonEdit buttonEditTemplate;
		private DevExpress.XtraEditors.CheckEdit checkEditShowChoosePrinter;
		#endregion
		public DispenserPrintOptionsControl()
		{
			InitializeComponent();
		}

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string PrintOptionsName
		{
			get { return this.groupControl1.Text; }
			set { this.groupControl1.Text = value; }
		}
		#endregion

		/// <summary>
		/// Cancelling the print dialog leaves the current printer name unchanged.
		/// </summary>
		private void buttonEditPrinter_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			System.Windows.Forms.PrintDialog dialog = new PrintDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.buttonEditPrinter.Text = dialog.PrinterSettings.PrinterName;
			}
		}

		private void buttonEditTemplate_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// The Delete button clears the template; the setter also blanks the editor text.
			if(e.Button.Kind == ButtonPredefines.Delete)
			{
				this.ReportSettings = null;
				return;
			}
			if (e.Button.Kind == ButtonPredefines.Ellipsis)
			{
				ReportSettingsSelectionForm selectionForm = new ReportSettingsSelectionForm();
				selectionForm.BrowseAllReportTemplates = false;
				selectionForm.BrowseAdvancedRecipeReportTemplate = true;
				// Only the first selected row is used; a cancelled or empty selection keeps the
				// current template.
				if (selectionForm.ShowDialog() == DialogResult.OK && selectionForm.ReportSettingsRows != null && selectionForm.ReportSettingsRows.Length > 0)
				{
					this.ReportSettings = new ReportSettingsImpl(selectionForm.ReportSettingsRows[0]);
				}

			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportSettingsImpl ReportSettings
		{
			get
			{
				// The lookup waits until the persistence layer is initialized, so in the designer
				// or before startup the getter returns null without touching the settings store.
				if (reportSettings == null && SelratiaPersistenceManager.IsInitialized)
				{
					reportSettings = ReportSettingsImpl.GetReportSettings(this.PrintSettings.ReportTemplateOid);
				}
				return reportSettings;
			}
			set
			{
				reportSettings = value;
				this.buttonEditTemplate.Text = reportSettings == null ? string.Empty : reportSettings.Name;
			}
		}

		/// <summary>
		/// Writes the editor state into the cached PrintSettings object and stores Guid.Empty when
		/// no template is chosen; it always returns true.
		/// </summary>
		public bool AcceptData()
		{
			this.PrintSettings.PrinterName = this.buttonEditPrinter.Text;
			this.PrintSettings.ShowPrinterDialog = this.checkEditShowChoosePrinter.Checked;
			this.PrintSettings.ShowPrintPreview = this.checkEditShowPrintPreview.Checked;
			this.PrintSettings.ReportTemplateOid = (this.ReportSettings == null) ? Guid.Empty : this.ReportSettings.OID;
			return true;
		}

		/// <summary>
		/// Selects which stored settings the PrintSettings property loads; since that result is
		/// cached, changing this after the first read has no effect.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrintSettingsType PrintSettingsType
		{
			get { return printSettingsType; }
			set { printSettingsType = value; }
		}

		/// <summary>
		/// The settings lookup is skipped in the designer, where no settings store is available.
		/// </summary>
		private void DispenserPrintOptionsControl_Load(object sender, EventArgs e)
		{
			//check for design mode
			if(this.DesignMode)
			{
				return;
			}
			this.checkEditShowChoosePrinter.Checked = this.PrintSettings.ShowPrinterDialog;
			this.checkEditShowPrintPreview.Checked = this.PrintSettings.ShowPrintPreview;
			this.buttonEditPrinter.Text = this.PrintSettings.PrinterName;
			// check if the printer name actually exists
			if (!Selratia.Report.ReportPrinter.PrinterExists(this.buttonEditPrinter.Text))
			{
				//reset printer name
				this.buttonEditPrinter.Text = new System.Drawing.Printing.PrinterSettings().PrinterName;
			}
			if (this.ReportSettings != null)
				this.buttonEditTemplate.Text = this.ReportSettings.Name;
		}

		/// <summary>
		/// Fetched once per control and then reused, so Load and AcceptData work on the same
		/// object.
		/// </summary>
		private PrintSettings PrintSettings
		{
			get
			{
				return printSettings ?? (printSettings = UserSettings.Instance.GetPrintSettings(SelratiaPersistenceManager.Instance.ConnectionString, this.PrintSettingsType));
			}
		}
		#region Annotated by Autoinsert
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The template editor has two buttons, the second of a kind read from resources; the text
		/// editors are hidden, so values change only through the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DispenserPrintOptionsControl));
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.buttonEditPrinter = new DevExpress.XtraEditors.ButtonEdit();
			this.checkEditShowPrintPreview = new DevExpress.XtraEditors.CheckEdit();
			this.labelControlPrinter = new DevExpress.XtraEditors.LabelControl();
			this.labelControlTemplate = new DevExpress.XtraEditors.LabelControl();
			this.buttonEditTemplate = new DevExpress.XtraEditors.ButtonEdit();
			this.checkEditShowChoosePrinter = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditPrinter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowPrintPreview.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditTemplate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowChoosePrinter.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.buttonEditPrinter);
			this.groupControl1.Controls.Add(this.checkEditShowPrintPreview);
			this.groupControl1.Controls.Add(this.labelControlPrinter);
			this.groupControl1.Controls.Add(this.labelControlTemplate);
			this.groupControl1.Controls.Add(this.buttonEditTemplate);
			this.groupControl1.Controls.Add(this.checkEditShowChoosePrinter);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			// 
			// buttonEditPrinter
			// 
			resources.ApplyResources(this.buttonEditPrinter, "buttonEditPrinter");
			this.buttonEditPrinter.Name = "buttonEditPrinter";
			this.buttonEditPrinter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditPrinter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditPrinter.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditPrinter_ButtonClick);
			// 
			// checkEditShowPrintPreview
			// 
			resources.ApplyResources(this.checkEditShowPrintPreview, "checkEditShowPrintPreview");
			this.checkEditShowPrintPreview.Name = "checkEditShowPrintPreview";
			this.checkEditShowPrintPreview.Properties.Caption = resources.GetString("checkEditShowPrintPreview.Properties.Caption");
			// 
			// labelControlPrinter
			// 
			resources.ApplyResources(this.labelControlPrinter, "labelControlPrinter");
			this.labelControlPrinter.Name = "labelControlPrinter";
			// 
			// labelControlTemplate
			// 
			resources.ApplyResources(this.labelControlTemplate, "labelControlTemplate");
			this.labelControlTemplate.Name = "labelControlTemplate";
			// 
			// buttonEditTemplate
			// 
			resources.ApplyResources(this.buttonEditTemplate, "buttonEditTemplate");
			this.buttonEditTemplate.Name = "buttonEditTemplate";
			this.buttonEditTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditTemplate.Properties.Buttons"))))});
			this.buttonEditTemplate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditTemplate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditTemplate_ButtonClick);
			// 
			// checkEditShowChoosePrinter
			// 
			resources.ApplyResources(this.checkEditShowChoosePrinter, "checkEditShowChoosePrinter");
			this.checkEditShowChoosePrinter.Name = "checkEditShowChoosePrinter";
			this.checkEditShowChoosePrinter.Properties.Caption = resources.GetString("checkEditShowChoosePrinter.Properties.Caption");
			// 
			// DispenserPrintOptionsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControl1);
			this.Name = "DispenserPrintOptionsControl";
			this.Load += new System.EventHandler(this.DispenserPrintOptionsControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditPrinter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowPrintPreview.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditTemplate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShowChoosePrinter.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
