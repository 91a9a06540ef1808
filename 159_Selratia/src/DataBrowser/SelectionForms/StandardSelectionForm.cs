/*
 * Modal picker that lets the user choose a standard from an embedded data browser. The constructor
 * titles the window, turns standard browsing on and brand browsing off, and loads the browser. The
 * choice is confirmed either by the OK button or by the browser's OnSelectGridItem event, which
 * runs the same handler: it wraps the browser's SelectedItem in a SampleBO, stores it for the
 * Standard property and closes with OK. The Browse* properties pass straight through to the
 * browser and reload it, so callers can change what is listed before showing the form.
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
using Selratia.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Grid.Selection;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Selratia.DataBrowser;

namespace Selratia.DataBrowser.SelectionForms
{
	public class StandardSelectionForm : RootForm2
	{
		private readonly Literals lit;

		private SampleDS standard;
		private CtrlDataBrowser ctrlStandardBrowser;
		private SimpleButton btnCancel;
		private SimpleButton buttonOK;

	
		private System.ComponentModel.Container components;

		public StandardSelectionForm()
		{
			this.lit = Literals.Instance;

			InitializeComponent();
			
			ImageLoader imageLoader = ImageLoader.Instance;
			this.Icon = imageLoader.GetAdministrationIcon();
            // The title is built by inserting the standards literal into the Edit0 format string.
            this.Text = string.Format(LiteralsResx.Edit0, Selratia.Domain.Localization.CustomizedLiterals.Standards);
            
            // These lines must follow InitializeComponent, which creates ctrlStandardBrowser;
            // RefreshAll then reloads the browser with the new flags.
            this.ctrlStandardBrowser.BrowseStandard = true;
			this.ctrlStandardBrowser.BrowseBrand = false;
			this.ctrlStandardBrowser.RefreshAll();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// When nothing is selected or the item is not a SampleDS, the as-cast yields null and
			// SampleBO receives null.
			this.standard = new SampleBO(this.ctrlStandardBrowser.SelectedItem as SampleDS);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#region Properties

		/// <summary>
		/// Set only by ButtonOK_Click, so it stays null if the user never confirmed a choice.
		/// </summary>
		[Category(nameof(StandardSelectionForm))]
		[DefaultValue(null)]
		public SampleDS Standard
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.standard; }
		}

		/// <summary>
		/// Each Browse* setter reloads the browser, so setting three flags in a row triggers three
		/// reloads.
		/// </summary>
		[Category(nameof(StandardSelectionForm))]
		[DefaultValue(false)]
		public bool BrowseStandard
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.ctrlStandardBrowser.BrowseStandard; }
			set 
			{ 
				this.ctrlStandardBrowser.BrowseStandard = value;
				this.ctrlStandardBrowser.RefreshAll();
			}
		}

		[Category(nameof(StandardSelectionForm))]
		[DefaultValue(false)]
		public bool BrowseBrand
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.ctrlStandardBrowser.BrowseBrand; }
			set 
			{
				this.ctrlStandardBrowser.BrowseBrand = value;
				this.ctrlStandardBrowser.RefreshAll();
			}
		}

		[Category(nameof(StandardSelectionForm))]
		[DefaultValue(false)]
		public bool BrowseStandardTemplate
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.ctrlStandardBrowser.BrowseStandardTemplate; }
			set 
			{
				this.ctrlStandardBrowser.BrowseStandardTemplate = value;
				this.ctrlStandardBrowser.RefreshAll();
			}
		}

		/// <summary>
		/// Unlike the Browse* properties, changing MultiSelect does not reload the browser; the
		/// designer turns it on, yet OK reads only the single SelectedItem.
		/// </summary>
		[Category(nameof(StandardSelectionForm))]
		[DefaultValue(false)]
		public bool MultiSelect
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return ctrlStandardBrowser.MultiSelect; }
			[System.Diagnostics.DebuggerStepThrough]
			set { ctrlStandardBrowser.MultiSelect = value; }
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardSelectionForm));
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.ctrlStandardBrowser = new DataBrowser.CtrlDataBrowser();
			((System.ComponentModel.ISupportInitialize)(this.ctrlStandardBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// ctrlStandardBrowser
			// 
			resources.ApplyResources(this.ctrlStandardBrowser, "ctrlStandardBrowser");
			this.ctrlStandardBrowser.FolderTypeToSelect = FolderType.Unknown;
			this.ctrlStandardBrowser.MultiSelect = true;
			this.ctrlStandardBrowser.Name = "ctrlStandardBrowser";
			this.ctrlStandardBrowser.PreferPredictedInPreview = false;
			this.ctrlStandardBrowser.SelectedTreeItem = null;
			this.ctrlStandardBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlStandardBrowser_OnSelectGridItem);
			// 
			// StandardSelectionForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ctrlStandardBrowser);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.btnCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StandardSelectionForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.ctrlStandardBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Selecting a grid item confirms at once, exactly as pressing OK does; e is passed on as
		/// the EventArgs.
		/// </summary>
		private void ctrlStandardBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
			this.ButtonOK_Click(sender, e);
		}
	}
}
