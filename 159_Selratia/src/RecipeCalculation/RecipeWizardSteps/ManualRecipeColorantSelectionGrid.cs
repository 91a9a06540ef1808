/*
 * Shows ingredient rows from a caller-supplied DataView in a DevExpress grid, where the user can
 * put a colorant into the manual recipe. Callers bind data through DataSource, narrow the rows
 * with SetColumnFilter and can wrap these changes in BeginUpdate/EndUpdate. Custom cell drawing
 * replaces the color column with a color preview and the color group column with the group's
 * display text. A mouse release on the add column changes the underlying IngredientRow directly,
 * so the change goes straight into the bound data.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using static C5.Windows.Utils.DevExpressHelperWin;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Selratia.Localization.Abstractions;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using C5.Windows.Utils;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	public class ManualRecipeColorantSelectionGrid : DevExpress.XtraEditors.XtraUserControl
	{
		private DevExpress.XtraGrid.GridControl gridControlManual;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewIngredientSelection;
		private DevExpress.XtraGrid.Columns.GridColumn colDisplayColor;
		private DevExpress.XtraGrid.Columns.GridColumn colColorGroup;
		private DevExpress.XtraGrid.Columns.GridColumn colIngredient;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colIngredientGroupID;
		private DevExpress.XtraGrid.Columns.GridColumn colInCalculation;
		private DevExpress.XtraGrid.Columns.GridColumn colAdd;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private readonly System.ComponentModel.Container components;
		private DevExpress.XtraGrid.Columns.GridColumn colProductCode;

		/// <summary>
		/// InitializeComponent has to run first, because it builds the add button from resources.
		/// The localized caption then overwrites the resource caption; with no Literals instance,
		/// the null-conditional leaves the caption null.
		/// </summary>
		public ManualRecipeColorantSelectionGrid()
		{
			InitializeComponent();

			this.repositoryItemButtonEdit1.Buttons[0].Caption = Literals.Instance?.GetLiteral("ADD");
			this.repositoryItemHyperLinkEdit1.Caption = Literals.Instance?.GetLiteral("ADD");
		}

		/// <summary>
		/// Pairs with EndUpdate and suppresses grid repainting in between, so a caller can replace
		/// the DataSource and filter without intermediate redraws.
		/// </summary>
		public void BeginUpdate()
		{
			gridControlManual.BeginUpdate();
		}

		public void EndUpdate()
		{
			gridControlManual.EndUpdate();
		}

		/// <summary>
		/// Write-only and hidden from designer serialization, so it is set only at run time.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataView DataSource
		{
			set
			{
				gridControlManual.DataSource = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ColorGroupVisible
		{
			set
			{
				colColorGroup.Visible = value;
			}
		}

		/// <summary>
		/// Clears every existing column filter first, so at most this one filter is active. The
		/// argument becomes the filter string and display text of IngredientGroupID, with a null
		/// value.
		/// </summary>
		public void SetColumnFilter(string filter)
		{
			gridViewIngredientSelection.ClearColumnsFilter();
			colIngredientGroupID.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Value, null, filter, filter);
			gridViewIngredientSelection.ApplyColumnsFilter();
		}

		/// <summary>
		/// Cells in the color column are drawn by the shared preview helper. Color group cells show
		/// the enum's display string; setting Handled stops the grid from also drawing the raw
		/// value. Every other column uses default drawing.
		/// </summary>
		private void gridViewIngredientSelection_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if (e.Column.Name == colDisplayColor.Name)
			{
				DevExpressHelperWin.DrawColorPreview(e);
				return;
			}

			if (e.Column.Name == colColorGroup.Name)
			{
				// A null or DBNull group draws an empty string, because casting it to ColorGroup
				// would throw.
				string groupText = (e.CellValue != DBNull.Value && e.CellValue != null) ?
					ColorGroupTypeSafe.FromEnum((ColorGroup)e.CellValue).DisplayString : "";
				var sb = new SolidBrush(Color.Black);
				e.Graphics.DrawString(groupText, new Font("Tahoma", 8), sb, e.Bounds);
				e.Handled = true;
			}
		}

		/// <summary>
		/// The add column is neither editable nor focusable, so its button cannot act through an
		/// editor. The mouse release is hit-tested against that column instead.
		/// </summary>
		private void gridViewIngredientSelection_MouseUp(object sender, MouseEventArgs e)
		{
			GridView view = sender as GridView;
			GridHitInfo hitInfo = view.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));

			if (sender == null || hitInfo == null || hitInfo.Column == null || hitInfo.Column.Name == null)
				return;

			if (hitInfo.Column == colAdd && hitInfo.InRowCell)
			{
				CombinatoricsParametersDS.IngredientRow row = view.GetDataRow(hitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;

				// The row becomes a mandatory ingredient in the calculation with pots 1 to 3
				// cleared and fixConc 0. For example, a row with Pot2 true and InCalculation false
				// ends with all pots false and InCalculation and Mandatory true.
				row.Pot1 = row.Pot2 = row.Pot3 = false;
				row.InCalculation = true;
				row.Mandatory = true;
				row.fixConc = 0;

				// Redraws the editor so the changed row values show at once.
				gridViewIngredientSelection.RefreshEditor(true);

			}

		}

		/// <summary>
		/// Sets the hyperlink caption again once the control loads, after the constructor has set
		/// it.
		/// </summary>
		private void ManualRecipeColorantSelectionGrid_Load(object sender, EventArgs e)
		{
			Literals literal = Literals.Instance;
			repositoryItemHyperLinkEdit1.Caption = literal.GetLiteral("ADD");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support -
		/// do not modify this method's contents with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Selratia.RecipeCalculation.RecipeWizardSteps.ManualRecipeColorantSelectionGrid));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.gridControlManual = new DevExpress.XtraGrid.GridControl();
            this.gridViewIngredientSelection = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDisplayColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColorGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIngredient = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIngredientGroupID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInCalculation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAdd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlManual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredientSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlManual
            // 
            resources.ApplyResources(this.gridControlManual, "gridControlManual");
            this.gridControlManual.EmbeddedNavigator.TextStringFormat = resources.GetString("gridControlManual.EmbeddedNavigator.TextStringFormat");
            this.gridControlManual.MainView = this.gridViewIngredientSelection;
            this.gridControlManual.Name = "gridControlManual";
            this.gridControlManual.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemTextEdit1,
            this.repositoryItemHyperLinkEdit1,
            this.repositoryItemButtonEdit1});
            this.gridControlManual.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewIngredientSelection});
            // 
            // gridViewIngredientSelection
            // 
            this.gridViewIngredientSelection.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.gridViewIngredientSelection.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDisplayColor,
            this.colColorGroup,
            this.colIngredient,
            this.colIngredientGroupID,
            this.colInCalculation,
            this.colProductCode,
            this.colAdd});
            this.gridViewIngredientSelection.GridControl = this.gridControlManual;
            resources.ApplyResources(this.gridViewIngredientSelection, "gridViewIngredientSelection");
            this.gridViewIngredientSelection.Name = "gridViewIngredientSelection";
            this.gridViewIngredientSelection.OptionsCustomization.AllowFilter = false;
            this.gridViewIngredientSelection.OptionsCustomization.AllowGroup = false;
            this.gridViewIngredientSelection.OptionsMenu.EnableFooterMenu = false;
            this.gridViewIngredientSelection.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewIngredientSelection.OptionsView.ShowDetailButtons = false;
            this.gridViewIngredientSelection.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewIngredientSelection.OptionsView.ShowGroupPanel = false;
            this.gridViewIngredientSelection.OptionsView.ShowIndicator = false;
            this.gridViewIngredientSelection.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colColorGroup, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewIngredientSelection.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewIngredientSelection_CustomDrawCell);
            this.gridViewIngredientSelection.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewIngredientSelection_MouseUp);
            // 
            // colDisplayColor
            // 
            resources.ApplyResources(this.colDisplayColor, "colDisplayColor");
            this.colDisplayColor.FieldName = "DisplayColorOverWhiteBlack";
            this.colDisplayColor.MinWidth = 60;
            this.colDisplayColor.Name = "colDisplayColor";
            this.colDisplayColor.OptionsColumn.AllowEdit = false;
            this.colDisplayColor.OptionsColumn.AllowFocus = false;
            this.colDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDisplayColor.OptionsColumn.AllowShowHide = false;
            this.colDisplayColor.OptionsColumn.AllowSize = false;
            this.colDisplayColor.OptionsColumn.FixedWidth = true;
            this.colDisplayColor.OptionsColumn.ReadOnly = true;
            this.colDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
            this.colDisplayColor.OptionsFilter.AllowFilter = false;
            // 
            // colColorGroup
            // 
            resources.ApplyResources(this.colColorGroup, "colColorGroup");
            this.colColorGroup.FieldName = "ColorGroup";
            this.colColorGroup.MinWidth = 60;
            this.colColorGroup.Name = "colColorGroup";
            this.colColorGroup.OptionsColumn.AllowEdit = false;
            this.colColorGroup.OptionsColumn.AllowFocus = false;
            this.colColorGroup.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colColorGroup.OptionsColumn.AllowMove = false;
            this.colColorGroup.OptionsColumn.AllowShowHide = false;
            this.colColorGroup.OptionsColumn.ReadOnly = true;
            this.colColorGroup.OptionsColumn.ShowInCustomizationForm = false;
            this.colColorGroup.OptionsFilter.AllowFilter = false;
            // 
            // colIngredient
            // 
            resources.ApplyResources(this.colIngredient, "colIngredient");
            this.colIngredient.FieldName = "Name";
            this.colIngredient.MinWidth = 60;
            this.colIngredient.Name = "colIngredient";
            this.colIngredient.OptionsColumn.AllowEdit = false;
            this.colIngredient.OptionsColumn.AllowFocus = false;
            this.colIngredient.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredient.OptionsColumn.AllowShowHide = false;
            this.colIngredient.OptionsColumn.ReadOnly = true;
            this.colIngredient.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredient.OptionsFilter.AllowFilter = false;
            // 
            // colIngredientGroupID
            // 
            resources.ApplyResources(this.colIngredientGroupID, "colIngredientGroupID");
            this.colIngredientGroupID.FieldName = "IngredientGroupID";
            this.colIngredientGroupID.MinWidth = 60;
            this.colIngredientGroupID.Name = "colIngredientGroupID";
            this.colIngredientGroupID.OptionsColumn.AllowEdit = false;
            this.colIngredientGroupID.OptionsColumn.AllowFocus = false;
            this.colIngredientGroupID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientGroupID.OptionsColumn.AllowShowHide = false;
            this.colIngredientGroupID.OptionsColumn.ReadOnly = true;
            this.colIngredientGroupID.OptionsColumn.ShowInCustomizationForm = false;
            this.colIngredientGroupID.OptionsFilter.AllowFilter = false;
            // 
            // colInCalculation
            // 
            resources.ApplyResources(this.colInCalculation, "colInCalculation");
            this.colInCalculation.FieldName = "InCalculation";
            this.colInCalculation.MinWidth = 60;
            this.colInCalculation.Name = "colInCalculation";
            this.colInCalculation.OptionsColumn.AllowEdit = false;
            this.colInCalculation.OptionsColumn.AllowFocus = false;
            this.colInCalculation.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colInCalculation.OptionsColumn.AllowShowHide = false;
            this.colInCalculation.OptionsColumn.ReadOnly = true;
            this.colInCalculation.OptionsColumn.ShowInCustomizationForm = false;
            this.colInCalculation.OptionsFilter.AllowFilter = false;
            // 
            // colAdd
            // 
            this.colAdd.ColumnEdit = this.repositoryItemButtonEdit1;
            this.colAdd.MinWidth = 30;
            this.colAdd.Name = "colAdd";
            this.colAdd.OptionsColumn.AllowEdit = false;
            this.colAdd.OptionsColumn.AllowFocus = false;
            this.colAdd.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colAdd.OptionsColumn.AllowShowHide = false;
            this.colAdd.OptionsColumn.AllowSize = false;
            this.colAdd.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAdd.OptionsColumn.FixedWidth = true;
            this.colAdd.OptionsColumn.ReadOnly = true;
            this.colAdd.OptionsColumn.ShowInCustomizationForm = false;
            this.colAdd.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colAdd, "colAdd");
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            resources.ApplyResources(serializableAppearanceObject1, "serializableAppearanceObject1");
            serializableAppearanceObject1.Options.UseForeColor = true;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit1.Buttons"))), resources.GetString("repositoryItemButtonEdit1.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEdit1.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit1.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEdit1.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemButtonEdit1.Buttons8"), ((object)(resources.GetObject("repositoryItemButtonEdit1.Buttons9"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit1.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons11"))))});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // colProductCode
            // 
            resources.ApplyResources(this.colProductCode, "colProductCode");
            this.colProductCode.FieldName = "ProductCode";
            this.colProductCode.Name = "colProductCode";
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AllowGrayed = true;
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemHyperLinkEdit1
            // 
            resources.ApplyResources(this.repositoryItemHyperLinkEdit1, "repositoryItemHyperLinkEdit1");
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            // 
            // ManualRecipeColorantSelectionGrid
            // 
            this.Controls.Add(this.gridControlManual);
            this.Name = "ManualRecipeColorantSelectionGrid";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ManualRecipeColorantSelectionGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlManual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredientSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
