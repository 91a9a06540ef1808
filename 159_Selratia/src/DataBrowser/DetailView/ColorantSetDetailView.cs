/*
 * Shows the ingredients of one colorant set in a read-only grid. Init takes the selected list
 * row's OID, loads the colorant set into a business object through the data object, calls
 * RearrangeAll on it, and binds its Ingredient collection as the grid's data source. The cell-draw
 * handler then paints the preview column and turns raw ingredient type values into display names.
 */
using DevExpress.XtraGrid.Views.Base;
using Specify_ColorantSetDO=Selratia.DataLayer.ColorantSetDO;
using Specify_ColorantSetBO=Selratia.BusinessObject.ColorantSetBO;
using Specify_ColorantSetDS= Selratia.Biz.Datasets.ColorantSetDS;
using Specify_ColorantSetListDS= Selratia.Biz.Datasets.ColorantSetListDS;
using DevExpressHelperWin=C5.Windows.Utils.DevExpressHelperWin;

namespace Selratia.DataBrowser.DetailView;

public class ColorantSetDetailView : DetailViewControl
{
	private System.ComponentModel.IContainer components;
	private DevExpress.XtraGrid.GridControl gridControl;
	private DevExpress.XtraGrid.Views.Grid.GridView gridView;
	private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorPreview;
	private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
	private DevExpress.XtraGrid.Columns.GridColumn gridColumnConcentration;
	private DevExpress.XtraGrid.Columns.GridColumn gridColumnIngredientType;
	private DevExpress.XtraGrid.Columns.GridColumn gridColumnTradeName;

	public ColorantSetDetailView()
	{
		InitializeComponent();
	}

	public override bool Init()
	{
		// The `is` test also fails on a null DataRow, so a missing or foreign row reports not
		// initialized and leaves the grid's data source untouched.
		if (!(DataRow is Specify_ColorantSetListDS.ColorantSetRow))
		{
			IsInitialized = false;
			return IsInitialized;
		}

		var colorantSetOid = ((Specify_ColorantSetListDS.ColorantSetRow)DataRow).ColorantSet_OID;

		var colorantSetDo = new Specify_ColorantSetDO();
		var colorantSetBo = new Specify_ColorantSetBO();
		colorantSetDo.GetColorantSet(colorantSetBo, colorantSetOid);
		// RearrangeAll runs after loading and before binding, so the grid sees the collection as
		// that call leaves it.
		colorantSetBo.RearrangeAll();

		gridControl.DataSource = colorantSetBo.Ingredient;

		IsInitialized = true;
		return IsInitialized;
	}

	private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		if (e.Column == gridColumnColorPreview)
		{
			// The preview column is bound to DisplayColorOverWhiteBlack, and its painting is
			// handed to the helper.
			DevExpressHelperWin.DrawColorPreview(e);
		}
		else if (e.Column == gridColumnIngredientType)
		{
			// The cell value is cast to IngredientType, and FromEnumOrDefault supplies the text
			// shown in its place.
			e.DisplayText = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientTypeSafe.FromEnumOrDefault((Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType)e.CellValue).DisplayName;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorantSetDetailView));
		gridControl = new DevExpress.XtraGrid.GridControl();
		gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
		gridColumnColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumnIngredientType = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumnTradeName = new DevExpress.XtraGrid.Columns.GridColumn();
		gridColumnConcentration = new DevExpress.XtraGrid.Columns.GridColumn();
		((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
		((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
		SuspendLayout();
		// 
		// gridControl
		// 
		resources.ApplyResources(gridControl, "gridControl");
		gridControl.MainView = gridView;
		gridControl.Name = "gridControl";
		gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
		// 
		// gridView
		// 
		gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
		gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			gridColumnColorPreview,
			gridColumnIngredientType,
			gridColumnName,
			gridColumnTradeName,
			gridColumnConcentration});
		gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		gridView.GridControl = gridControl;
		gridView.Name = "gridView";
		gridView.OptionsBehavior.Editable = false;
		gridView.OptionsCustomization.AllowFilter = false;
		gridView.OptionsCustomization.AllowGroup = false;
		gridView.OptionsCustomization.AllowSort = false;
		gridView.OptionsDetail.AllowZoomDetail = false;
		gridView.OptionsDetail.EnableMasterViewMode = false;
		gridView.OptionsDetail.SmartDetailExpand = false;
		gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
		gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
		gridView.OptionsSelection.EnableAppearanceHideSelection = false;
		gridView.OptionsSelection.UseIndicatorForSelection = false;
		gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		gridView.OptionsView.ShowFooter = true;
		gridView.OptionsView.ShowGroupPanel = false;
		gridView.OptionsView.ShowIndicator = false;
		gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(GridView_CustomDrawCell);
		// 
		// gridColumnColorPreview
		// 
		gridColumnColorPreview.FieldName = "DisplayColorOverWhiteBlack";
		gridColumnColorPreview.MaxWidth = 60;
		gridColumnColorPreview.MinWidth = 40;
		gridColumnColorPreview.Name = "gridColumnColorPreview";
		gridColumnColorPreview.OptionsColumn.AllowEdit = false;
		gridColumnColorPreview.OptionsColumn.AllowFocus = false;
		gridColumnColorPreview.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		gridColumnColorPreview.OptionsColumn.ReadOnly = true;
		gridColumnColorPreview.OptionsColumn.ShowCaption = false;
		gridColumnColorPreview.Tag = "RestoreVisibility";
		resources.ApplyResources(gridColumnColorPreview, "gridColumnColorPreview");
		// 
		// gridColumnIngredientType
		// 
		gridColumnIngredientType.AppearanceCell.Options.UseTextOptions = true;
		gridColumnIngredientType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
		resources.ApplyResources(gridColumnIngredientType, "gridColumnIngredientType");
		gridColumnIngredientType.FieldName = "IngredientType";
		gridColumnIngredientType.MaxWidth = 60;
		gridColumnIngredientType.MinWidth = 40;
		gridColumnIngredientType.Name = "gridColumnIngredientType";
		gridColumnIngredientType.OptionsColumn.AllowEdit = false;
		gridColumnIngredientType.OptionsColumn.AllowFocus = false;
		gridColumnIngredientType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		gridColumnIngredientType.OptionsColumn.ReadOnly = true;
		gridColumnIngredientType.Tag = "RestoreVisibility";
		// 
		// gridColumnName
		// 
		resources.ApplyResources(gridColumnName, "gridColumnName");
		gridColumnName.FieldName = "Name";
		gridColumnName.Name = "gridColumnName";
		gridColumnName.OptionsColumn.AllowEdit = false;
		gridColumnName.OptionsColumn.AllowFocus = false;
		gridColumnName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		gridColumnName.OptionsColumn.ReadOnly = true;
		gridColumnName.Tag = "RestoreVisibility";
		// 
		// gridColumnTradeName
		// 
		resources.ApplyResources(gridColumnTradeName, "gridColumnTradeName");
		gridColumnTradeName.FieldName = "TradeName";
		gridColumnTradeName.Name = "gridColumnTradeName";
		gridColumnTradeName.OptionsColumn.AllowEdit = false;
		gridColumnTradeName.OptionsColumn.AllowFocus = false;
		gridColumnTradeName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		gridColumnTradeName.OptionsColumn.ReadOnly = true;
		// 
		// gridColumnConcentration
		// 
		resources.ApplyResources(gridColumnConcentration, "gridColumnConcentration");
		gridColumnConcentration.DisplayFormat.FormatString = "n6";
		gridColumnConcentration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
		gridColumnConcentration.FieldName = "Conc";
		gridColumnConcentration.Name = "gridColumnConcentration";
		gridColumnConcentration.OptionsColumn.AllowEdit = false;
		gridColumnConcentration.OptionsColumn.AllowFocus = false;
		gridColumnConcentration.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		gridColumnConcentration.OptionsColumn.ReadOnly = true;
		gridColumnConcentration.Tag = "RestoreVisibility";
		// 
		// ColorantSetDetailView
		// 
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add(gridControl);
		Name = "ColorantSetDetailView";
		Controls.SetChildIndex(gridControl, 0);
		((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
		((System.ComponentModel.ISupportInitialize)gridView).EndInit();
		ResumeLayout(false);
	}
}
