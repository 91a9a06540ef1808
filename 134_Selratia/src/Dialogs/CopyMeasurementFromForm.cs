/*
 * Shows a dialog grid with one row per measurement pairing a destination sample with a source
 * sample, each with colour previews, a geometry column and a Selected check box. The caller sets
 * DataSource, DestSampleBO and SourceSampleBO before showing the form. The sample setters put each
 * sample's name into a column caption, and Load binds the grid to the table. Ticking the check box
 * or clicking an action button editor changes the focused row's Selected flag through
 * UpdateSelectedField, which also sets the other rows listed in that row's Dependend value. Cell
 * drawing and row height both read DrawALineAfter to set a thick line apart from a thin one.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Services;
using Selratia.Ui.Factory;
using Selratia.Ui.Validators;
using Selratia.XtraGrid;
using C5.Windows.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Console = System.Console;

namespace Selratia.Dialogs
{
	public class CopyMeasurementFromForm : RootForm2
	{
		/// <summary>
		/// Stored as a plain DataTable, but the public setter only accepts a CMFDataTable, so the
		/// getter's cast holds for any value set through it.
		/// </summary>
		private DataTable dataSource;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CopyMeasurementFromDS.CMFDataTable DataSource
		{
			[DebuggerStepThrough]
			get => (CopyMeasurementFromDS.CMFDataTable) dataSource;
			[DebuggerStepThrough]
		    set => dataSource = value;
		}
		
		private SampleBO destSampleBo;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SampleBO DestSampleBO
		{
			[DebuggerStepThrough]
			get => destSampleBo;
		    set
			{
				destSampleBo = value;
				// The value must cast to SampleDS and hold at least one Sample row, or indexing
				// row 0 throws.
				colDestinationSample.Caption = ((SampleDS) destSampleBo).Sample[0].Name;
			}
		}
		
		private SampleBO sourceSampleBo;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SampleBO SourceSampleBO
		{
			[DebuggerStepThrough]
			get => sourceSampleBo;
		    set
			{
				sourceSampleBo = value;
				colSourceSample.Caption = ((SampleDS) sourceSampleBo).Sample[0].Name;
			}
		}
		
		public CopyMeasurementFromForm()
		{
			InitializeComponent();
		}

        private void CopyMeasurementFromForm_Load(object sender, EventArgs e)
        {
            // The grid is bound only here, so DataSource must be set before the form loads;
            // setting it later does not rebind.
            gridControl.DataSource = dataSource;

			try
			{
				Assembly MyAssembly = Assembly.GetAssembly(typeof(CopyMeasurementFromForm));
				// GetManifestResourceStream returns null for a missing name, so Image.FromStream
				// throws. The catch then only logs, and any picture not yet replaced keeps the
				// designer image set in InitializeComponent.
				Stream SelectedImage = MyAssembly.GetManifestResourceStream("Colibri.Images.ingredient-copy-checked_16.bmp");
				Stream GrayedImage = MyAssembly.GetManifestResourceStream("Colibri.Images.ingredient-copy-greyed_16.bmp");
				Stream UnSelectedImage = MyAssembly.GetManifestResourceStream("Colibri.Images.ingredient-copy-unchecked_16.bmp");
				checkEditSelected.PictureChecked = new Bitmap(Image.FromStream(SelectedImage));
				checkEditSelected.PictureGrayed = new Bitmap(Image.FromStream(GrayedImage));
				checkEditSelected.PictureUnchecked = new Bitmap(Image.FromStream(UnSelectedImage));
			}
			catch (Exception exc)
			{
				Console.WriteLine("Loading pictures failed: {0}", exc);
			}
        }

		private CopyMeasurementFromDS.CMFRow GetCmfRowWithFocus()
		{
			int focusedRowHandle = gridView.FocusedRowHandle;
			// int.MinValue is the grid's invalid row handle, meaning no row has focus.
			if (focusedRowHandle == int.MinValue) return null;
			return gridView.GetDataRow(focusedRowHandle) as CopyMeasurementFromDS.CMFRow;
		}
		
		#region Windows Form Designer generated code
		
		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private SelratiaGridControl gridControl;
		private SelratiaGridView gridView;
		private ColibriGridColumn colDestinationSample;
		private ColibriGridColumn colSelected;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEditSelected;
		private ColibriGridColumn colSourceSample;
		private DevExpress.XtraEditors.LabelControl labelScattering;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditDoNotCopy;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditReplace;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditDoNotReplace;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditCopy;
		internal ColibriGridColumn colGeometry;
		
		
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyMeasurementFromForm));
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl = new Selratia.XtraGrid.SelratiaGridControl();
			this.gridView = new Selratia.XtraGrid.SelratiaGridView();
			this.colDestinationSample = new Selratia.XtraGrid.ColibriGridColumn();
			this.colDestPreview = new Selratia.XtraGrid.ColibriGridColumn();
			this.colGeometry = new Selratia.XtraGrid.ColibriGridColumn();
			this.colSelected = new Selratia.XtraGrid.ColibriGridColumn();
			this.checkEditSelected = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colSourceSample = new Selratia.XtraGrid.ColibriGridColumn();
			this.colSourcePreview = new Selratia.XtraGrid.ColibriGridColumn();
			this.buttonEditCopy = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.buttonEditDoNotCopy = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.buttonEditReplace = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.buttonEditDoNotReplace = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.labelScattering = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditSelected)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditCopy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditDoNotCopy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditReplace)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditDoNotReplace)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.LookAndFeel.UseDefaultLookAndFeel = false;
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.LookAndFeel.UseDefaultLookAndFeel = false;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// gridControl
			// 
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.checkEditSelected,
            this.buttonEditCopy,
            this.buttonEditDoNotCopy,
            this.buttonEditReplace,
            this.buttonEditDoNotReplace});
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
			// 
			// gridView
			// 
			this.gridView.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
			this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
			this.gridView.Appearance.Row.Options.UseBackColor = true;
			this.gridView.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.BackColor")));
			this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView.ColumnPanelRowHeight = 20;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDestinationSample,
            this.colDestPreview,
            this.colGeometry,
            this.colSelected,
            this.colSourceSample,
            this.colSourcePreview});
			this.gridView.GridControl = this.gridControl;
			resources.ApplyResources(this.gridView, "gridView");
			this.gridView.Name = "gridView";
			this.gridView.OptionsCustomization.AllowColumnMoving = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsCustomization.AllowSort = false;
			this.gridView.OptionsDetail.AllowZoomDetail = false;
			this.gridView.OptionsDetail.EnableMasterViewMode = false;
			this.gridView.OptionsDetail.ShowDetailTabs = false;
			this.gridView.OptionsDetail.SmartDetailExpand = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridView.OptionsSelection.UseIndicatorForSelection = false;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridView.OptionsView.ShowIndicator = false;
			this.gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
			this.gridView.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridView_CalcRowHeight);
			// 
			// colDestinationSample
			// 
			resources.ApplyResources(this.colDestinationSample, "colDestinationSample");
			this.colDestinationSample.FieldName = "Destination";
			this.colDestinationSample.MinWidth = 50;
			this.colDestinationSample.Name = "colDestinationSample";
			this.colDestinationSample.OptionsColumn.AllowEdit = false;
			this.colDestinationSample.OptionsColumn.AllowFocus = false;
			this.colDestinationSample.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colDestinationSample.OptionsColumn.AllowIncrementalSearch = false;
			this.colDestinationSample.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.colDestinationSample.OptionsColumn.AllowMove = false;
			this.colDestinationSample.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colDestinationSample.OptionsColumn.ReadOnly = true;
			this.colDestinationSample.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// colDestPreview
			// 
			resources.ApplyResources(this.colDestPreview, "colDestPreview");
			this.colDestPreview.FieldName = "DestPreview";
			this.colDestPreview.MaxWidth = 50;
			this.colDestPreview.MinWidth = 50;
			this.colDestPreview.Name = "colDestPreview";
			this.colDestPreview.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colDestPreview.OptionsColumn.AllowMove = false;
			this.colDestPreview.OptionsColumn.AllowSize = false;
			this.colDestPreview.OptionsColumn.FixedWidth = true;
			this.colDestPreview.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// colGeometry
			// 
			resources.ApplyResources(this.colGeometry, "colGeometry");
			this.colGeometry.FieldName = "Geometry";
			this.colGeometry.Name = "colGeometry";
			this.colGeometry.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colGeometry.OptionsColumn.AllowMove = false;
			this.colGeometry.OptionsColumn.AllowSize = false;
			this.colGeometry.OptionsColumn.FixedWidth = true;
			this.colGeometry.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// colSelected
			// 
			resources.ApplyResources(this.colSelected, "colSelected");
			this.colSelected.ColumnEdit = this.checkEditSelected;
			this.colSelected.FieldName = "Selected";
			this.colSelected.MaxWidth = 50;
			this.colSelected.MinWidth = 50;
			this.colSelected.Name = "colSelected";
			this.colSelected.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colSelected.OptionsColumn.AllowMove = false;
			this.colSelected.OptionsColumn.AllowSize = false;
			this.colSelected.OptionsColumn.FixedWidth = true;
			this.colSelected.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// checkEditSelected
			// 
			resources.ApplyResources(this.checkEditSelected, "checkEditSelected");
			this.checkEditSelected.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
			this.checkEditSelected.Name = "checkEditSelected";
			this.checkEditSelected.PictureChecked = ((System.Drawing.Image)(resources.GetObject("checkEditSelected.PictureChecked")));
			this.checkEditSelected.PictureGrayed = ((System.Drawing.Image)(resources.GetObject("checkEditSelected.PictureGrayed")));
			this.checkEditSelected.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("checkEditSelected.PictureUnchecked")));
			this.checkEditSelected.CheckStateChanged += new System.EventHandler(this.checkEditSelected_CheckStateChanged);
			this.checkEditSelected.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.checkEditSelected_EditValueChanging);
			// 
			// colSourceSample
			// 
			resources.ApplyResources(this.colSourceSample, "colSourceSample");
			this.colSourceSample.FieldName = "Source";
			this.colSourceSample.MinWidth = 50;
			this.colSourceSample.Name = "colSourceSample";
			this.colSourceSample.OptionsColumn.AllowEdit = false;
			this.colSourceSample.OptionsColumn.AllowFocus = false;
			this.colSourceSample.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colSourceSample.OptionsColumn.AllowIncrementalSearch = false;
			this.colSourceSample.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.colSourceSample.OptionsColumn.AllowMove = false;
			this.colSourceSample.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colSourceSample.OptionsColumn.ReadOnly = true;
			this.colSourceSample.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// colSourcePreview
			// 
			resources.ApplyResources(this.colSourcePreview, "colSourcePreview");
			this.colSourcePreview.FieldName = "SourcePreview";
			this.colSourcePreview.MaxWidth = 50;
			this.colSourcePreview.MinWidth = 50;
			this.colSourcePreview.Name = "colSourcePreview";
			this.colSourcePreview.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colSourcePreview.OptionsColumn.AllowMove = false;
			this.colSourcePreview.OptionsColumn.AllowSize = false;
			this.colSourcePreview.OptionsColumn.FixedWidth = true;
			this.colSourcePreview.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// buttonEditCopy
			// 
			this.buttonEditCopy.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditCopy.Buttons"))), resources.GetString("buttonEditCopy.Buttons1"), ((int)(resources.GetObject("buttonEditCopy.Buttons2"))), ((bool)(resources.GetObject("buttonEditCopy.Buttons3"))), ((bool)(resources.GetObject("buttonEditCopy.Buttons4"))), ((bool)(resources.GetObject("buttonEditCopy.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("buttonEditCopy.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("buttonEditCopy.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), resources.GetString("buttonEditCopy.Buttons8"), resources.GetObject("buttonEditCopy.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditCopy.Buttons10"))), ((bool)(resources.GetObject("buttonEditCopy.Buttons11"))))});
			this.buttonEditCopy.Name = "buttonEditCopy";
			this.buttonEditCopy.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditCopy.Click += new System.EventHandler(this.buttonEditAction_Click);
			// 
			// buttonEditDoNotCopy
			// 
			this.buttonEditDoNotCopy.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditDoNotCopy.Buttons"))), resources.GetString("buttonEditDoNotCopy.Buttons1"), ((int)(resources.GetObject("buttonEditDoNotCopy.Buttons2"))), ((bool)(resources.GetObject("buttonEditDoNotCopy.Buttons3"))), ((bool)(resources.GetObject("buttonEditDoNotCopy.Buttons4"))), ((bool)(resources.GetObject("buttonEditDoNotCopy.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("buttonEditDoNotCopy.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("buttonEditDoNotCopy.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), resources.GetString("buttonEditDoNotCopy.Buttons8"), resources.GetObject("buttonEditDoNotCopy.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditDoNotCopy.Buttons10"))), ((bool)(resources.GetObject("buttonEditDoNotCopy.Buttons11"))))});
			this.buttonEditDoNotCopy.Name = "buttonEditDoNotCopy";
			this.buttonEditDoNotCopy.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditDoNotCopy.Click += new System.EventHandler(this.buttonEditAction_Click);
			// 
			// buttonEditReplace
			// 
			this.buttonEditReplace.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditReplace.Buttons"))), resources.GetString("buttonEditReplace.Buttons1"), ((int)(resources.GetObject("buttonEditReplace.Buttons2"))), ((bool)(resources.GetObject("buttonEditReplace.Buttons3"))), ((bool)(resources.GetObject("buttonEditReplace.Buttons4"))), ((bool)(resources.GetObject("buttonEditReplace.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("buttonEditReplace.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("buttonEditReplace.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), resources.GetString("buttonEditReplace.Buttons8"), resources.GetObject("buttonEditReplace.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditReplace.Buttons10"))), ((bool)(resources.GetObject("buttonEditReplace.Buttons11"))))});
			this.buttonEditReplace.Name = "buttonEditReplace";
			this.buttonEditReplace.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditReplace.Click += new System.EventHandler(this.buttonEditAction_Click);
			// 
			// buttonEditDoNotReplace
			// 
			this.buttonEditDoNotReplace.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditDoNotReplace.Buttons"))), resources.GetString("buttonEditDoNotReplace.Buttons1"), ((int)(resources.GetObject("buttonEditDoNotReplace.Buttons2"))), ((bool)(resources.GetObject("buttonEditDoNotReplace.Buttons3"))), ((bool)(resources.GetObject("buttonEditDoNotReplace.Buttons4"))), ((bool)(resources.GetObject("buttonEditDoNotReplace.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("buttonEditDoNotReplace.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("buttonEditDoNotReplace.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), resources.GetString("buttonEditDoNotReplace.Buttons8"), resources.GetObject("buttonEditDoNotReplace.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditDoNotReplace.Buttons10"))), ((bool)(resources.GetObject("buttonEditDoNotReplace.Buttons11"))))});
			this.buttonEditDoNotReplace.Name = "buttonEditDoNotReplace";
			this.buttonEditDoNotReplace.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditDoNotReplace.Click += new System.EventHandler(this.buttonEditAction_Click);
			// 
			// labelScattering
			// 
			resources.ApplyResources(this.labelScattering, "labelScattering");
			this.labelScattering.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelScattering.Name = "labelScattering";
			// 
			// CopyMeasurementFromForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelScattering);
			this.Controls.Add(this.gridControl);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CopyMeasurementFromForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.CopyMeasurementFromForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditSelected)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditCopy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditDoNotCopy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditReplace)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditDoNotReplace)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private ColibriGridColumn colDestPreview;
		private ColibriGridColumn colSourcePreview;

		private void checkEditSelected_EditValueChanging(object sender, ChangingEventArgs changingEventArgs)
		{
			// Rows whose Selected value is DBNull cannot be toggled; buttonEditAction_Click
			// applies the same rule through IsSelectedNull.
			if (changingEventArgs.OldValue == DBNull.Value) changingEventArgs.Cancel = true;
		}

		private void checkEditSelected_CheckStateChanged(object sender, EventArgs e)
		{
			CopyMeasurementFromDS.CMFRow cmfRow = GetCmfRowWithFocus();
			// Reads the editor's own state, because the new value may not yet be posted to the
			// row.
			var newValue = ((DevExpress.XtraEditors.CheckEdit) sender).Checked;
			UpdateSelectedField(cmfRow, newValue);
		}

		/// <summary>
		/// Dependend is a comma list of tokens, each a prefix character followed by a DataSource
		/// row index. With "+3,=5", selecting sets rows 3 and 5 to true, while deselecting leaves
		/// row 3 alone and sets row 5 to false. "&amp;" clears and "~" sets on the opposite case,
		/// and "!" sets the inverse. Dependent rows are assigned directly, so their own Dependend
		/// lists are not followed.
		/// </summary>
		private void UpdateSelectedField(CopyMeasurementFromDS.CMFRow cmfRow, bool newValue)
		{
			cmfRow.Selected = newValue;
			if (!cmfRow.IsDependendNull() && cmfRow.Dependend.Length > 0)
			{
				cmfRow.Selected = newValue;
				var dependends = cmfRow.Dependend.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
				foreach (string dependend in dependends)
				{
					// Drops the prefix character; a non-numeric rest makes int.Parse throw, and an
					// index past the table throws on access.
					var index = int.Parse(dependend.Substring(1));
					if (cmfRow.Selected && dependend.StartsWith("+")) // OR
					{
						DataSource[index].Selected = true;
					}
					if (cmfRow.Selected && dependend.StartsWith("&")) // NOT
					{
						DataSource[index].Selected = false;
					}
					if (!cmfRow.Selected && dependend.StartsWith("-"))
					{
						DataSource[index].Selected = false;
					}
					if (!cmfRow.Selected && dependend.StartsWith("~"))
					{
						DataSource[index].Selected = true;
					}
					if (dependend.StartsWith("=")) // EQUAL
					{
						DataSource[index].Selected = cmfRow.Selected;
					}
					if (dependend.StartsWith("!")) // not equal
					{
						DataSource[index].Selected = !cmfRow.Selected;
					}
				}
			}
		}

		private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			#region Draw a border on behalf of flag drawALineAfter

			if ((gridView.GetDataRow(e.RowHandle) as CopyMeasurementFromDS.CMFRow).DrawALineAfter)
			{
				// The line runs one pixel past each side of the cell so that lines in adjacent
				// cells join without gaps.
				Pen penBlue = new Pen(SystemColors.ActiveBorder, 4);
				e.Graphics.DrawLine(penBlue,
					e.Bounds.Left - 1,
					e.Bounds.Bottom,
					e.Bounds.Right + 1,
					e.Bounds.Bottom);
			}
			else
			{
				Pen penBlue = new Pen(SystemColors.ActiveBorder, 1);
				e.Graphics.DrawLine(penBlue,
					e.Bounds.Left - 1,
					e.Bounds.Bottom,
					e.Bounds.Right + 1,
					e.Bounds.Bottom);
			}
			#endregion

			// Preview cells get their colour drawn after the separator line.
			if (e.Column == colDestPreview || e.Column == colSourcePreview) DevExpressHelperWin.DrawColorPreview(e);
		}

		private void gridView_CalcRowHeight(object sender, DevExpress.XtraGrid.Views.Grid.RowHeightEventArgs e)
		{
			// The added height matches the 4-pixel or 1-pixel line drawn along the bottom in
			// gridView_CustomDrawCell.
			if ((gridView.GetDataRow(e.RowHandle) as CopyMeasurementFromDS.CMFRow).DrawALineAfter)
			{
				e.RowHeight += 4;
			}
			else
			{
				e.RowHeight += 2;
			}
		}

		private void buttonEditAction_Click(object sender, EventArgs e)
		{
			CopyMeasurementFromDS.CMFRow cmfRow = GetCmfRowWithFocus();
			// Every action button editor shares this handler: each click flips the focused row's
			// Selected value and applies its dependencies.
			if (!cmfRow.IsSelectedNull())
			{
				UpdateSelectedField(cmfRow, !cmfRow.Selected);
				gridView.FocusedColumn = colSelected;
			}
		}
	}
}
