/*
 * Shows colorant ingredients in a DevExpress grid and lets the user mark which ones go into a
 * recipe calculation and which are fixed. The host supplies the grid's rows through DataSource
 * and, optionally, an ingredient table through Ingredients that fills the read-only unbound
 * columns by ingredient id. Mouse clicks on the Selected and Fixed columns toggle the row flags in
 * code, since those columns forbid in-place editing. Selecting a row sets its pot, mandatory and
 * fix flags from the ingredient group's selected meaning, and black-and-white rows of one color
 * group exclude each other.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.XtraGrid;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Selratia.Permissions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.RecipeCalculation.RecipeWizardSteps;

public class SimpleColorantSelectionControl : XtraUserControl
{
    /// <summary>
    /// Lookup table for the unbound columns; while it is null those columns stay empty.
    /// </summary>
    private ColorantSetDS.IngredientDataTable ingredients;
    private SelratiaGridControl gridControlSimple;
    private GridView gridViewIngredientSelection;
    private GridColumn colDisplayColor;
    private GridColumn colColorGroup;
    private GridColumn colIngredient;
    private GridColumn colPrice;
    private GridColumn colSelected;
    private GridColumn colFixed;
    private RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private GridColumn colFixedConc;
    private RepositoryItemTextEdit repositoryItemTextEdit1;
    private GridColumn colIngredientGroupID;
    private Container components;
    private GridColumn colLotNo;
    private GridColumn colIngredientOID;
    private GridColumn colColorIndex;
    private GridColumn colDensity;
    private GridColumn colLowConcLimit;
    private GridColumn colUpperConcLimit;
    private GridColumn colConc;
    private GridColumn colBindConc;
    private GridColumn colName;
    private GridColumn colProductCode;
    private GridColumn colStrength;
    private GridColumn gridColumnMeasureLeftover;
    private RepositoryItemButtonEdit repositoryItemButtonEditMeasureLeftover;

    /// <summary>
    /// The price column is hidden and removed from the customization form only when an object
    /// factory exists and the current user lacks the ShowCost permission; with no factory, as in
    /// the designer, it stays visible.
    /// </summary>
    public SimpleColorantSelectionControl()
    {
        InitializeComponent();

        if (ServiceLocator.ObjectFactory is not null && !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ShowCost))
        {
            colPrice.Visible = false;
            colPrice.OptionsColumn.ShowInCustomizationForm = false;
        }
    }

    /// <summary>
    /// Gives outside code the editor of the measure-leftover column.
    /// </summary>
    internal RepositoryItem ReMeasureLeftoverRepositoryItem => gridColumnMeasureLeftover.ColumnEdit;

    /// <summary>
    /// Invoked on every selection, so the ink-industry check uses whatever preview the host returns
    /// at that moment; a null delegate or null result falls back to plastic and paint meanings.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] internal Func<ICommonColorantSetPreview>? ColorantSetPreview { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DataView DataSource
    {
        set => gridControlSimple.DataSource = value;
    }

    /// <summary>
    /// Call together with EndUpdate around bulk changes so the grid repaints only once.
    /// </summary>
    public void BeginUpdate()
    {
        gridControlSimple.BeginUpdate();
    }

    public void EndUpdate()
    {
        gridControlSimple.EndUpdate();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public bool ColorGroupVisible
    {
        set { colColorGroup.Visible = value; }
    }
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public bool MeasureLeftoverVisible
    {
        set { gridColumnMeasureLeftover.Visible = value; }
    }

    /// <summary>
    /// Builds the fixed-concentration caption as FIXED + " [" + mode short string + " " + unit +
    /// "]", where the unit is the volumetric literal when volumetric is true and the gravimetric
    /// literal otherwise.
    /// </summary>
    public void SetMinMaxFixedUnit(bool volumetric, MinMaxFixMode minMaxFixMode)
    {
        string unitStr = volumetric ? LiteralsResx.Volumetric : LiteralsResx.Gravimetric;
        string str = " [" + minMaxFixMode.ShortDisplayString + " " + unitStr + "]";
        colFixedConc.Caption = LiteralsResx.FIXED + str;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public ColorantSetDS.IngredientDataTable Ingredients
    {
        set { ingredients = value; }
    }

    /// <summary>
    /// Clears every existing column filter first, so only this custom filter on the ingredient
    /// group id remains; the same string serves as both the filter value and its display text.
    /// </summary>
    public void SetColumnFilter(string filter)
    {
        gridViewIngredientSelection.ClearColumnsFilter();
        colIngredientGroupID.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Custom, null, filter, filter);
        gridViewIngredientSelection.ApplyColumnsFilter();
    }

    /// <summary>
    /// The view's rows must be CombinatoricsParametersDS ingredient rows, since the
    /// fixed-concentration branch casts to that type.
    /// </summary>
    private void gridViewIngredientSelection_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        var view = sender as GridView;
        if (e.Column.Name == colDisplayColor.Name)
        {
            DevExpressHelperWin.DrawColorPreview(e);
        }
        else if (e.Column.Name == colColorGroup.Name)
        {
            // A null color group shows as an empty cell instead of failing the enum cast.
            e.DisplayText = (e.CellValue != DBNull.Value) ? ColorGroupTypeSafe.FromEnum((ColorGroup)e.CellValue).DisplayString : "";
        }
        else if (e.Column.Name == colFixedConc.Name)
        {
            var row = view!.GetDataRow(e.RowHandle) as CombinatoricsParametersDS.IngredientRow;
            if (!row!.fix)
            {
                // Marking the event handled skips default drawing, so the fixed concentration of a
                // row that is not fixed appears blank.
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Commits any open in-place edit to the data row, so values read or set in code afterwards are
    /// not overwritten by the editor.
    /// </summary>
    private void FinishPendingEditor()
    {
        if (gridControlSimple.FocusedView != null)
        {
            gridControlSimple.FocusedView.CloseEditor();
            gridControlSimple.FocusedView.UpdateCurrentRow();
        }
    }

    /// <summary>
    /// Selected and Fixed are not editable in the grid, so this handler does the toggling after the
    /// editor is committed.
    /// </summary>
    private void gridViewIngredientSelection_MouseUp(object sender, MouseEventArgs e)
    {
        var view = sender as GridView;
        GridHitInfo hi = view!.CalcHitInfo(new Point(e.X, e.Y));
        if ((sender == null) | (hi == null) || (hi.Column == null) || (hi.Column.Name == null))
            return;

        FinishPendingEditor();

        //Kolla om det är Selected-kolumnen som klickats på
        if (view.DataRowCount > 0 && hi.Column.Name == colSelected.Name)
        {
            if (hi.InColumnPanel)
            {
                //Sätter alla till InCalculation dvs. Selected
                var firstRow = view.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;
                // The header click toggles all rows from the first visible row: null or true gives
                // false, false gives true.
                bool newValue = !firstRow.IsInCalculationNull() && !firstRow.InCalculation;
                for (int i = 0; i < view.DataRowCount; i++)
                {
                    var row = view.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                    // Black-and-white rows keep their state on a header click, so their exclusive
                    // pairing is not broken.
                    if (row.IngredientGroupID != (int)IngredientGroupType.IngredientGroupTypeEnum.BlackAndWhite)
                    {
                        SetSelected(row, newValue);
                    }
                }
            }
            else if (hi.InRowCell)
            {
                //Sätter bara den ingrediens som klickades på 
                var row = view.GetDataRow(hi.RowHandle) as CombinatoricsParametersDS.IngredientRow;
                // A null InCalculation counts as selected here, so the click clears it.
                bool newValue = !row.IsInCalculationNull() && !row.InCalculation;
                SetSelected(row, newValue);
                DeselectOtherBlackWhites(view, row, newValue);
            }
        }
        else if (view.DataRowCount > 0 && hi.Column.Name == colFixed.Name && hi.InRowCell)
        {
            var row = view.GetDataRow(hi.RowHandle) as CombinatoricsParametersDS.IngredientRow;
            // A null fix flag toggles to false.
            bool newValue = !row.IsfixNull() && !row.fix;
            row.fix = newValue;
            if (row.fix && !row.InCalculation) //Om man boxat kryssrutan på en ingrediens som tidigare inte var med i beräkningarna så boxas den markerad för att vara med i beräkningarna
            {
                // SetSelected then assigns the flags, fix included, from the group's selected
                // meaning.
                SetSelected(row, row.fix);
            }
        }
        // Repaints the grid so the changed check boxes show at once.
        view.GridControl.Update();
    }


    /// <summary>
    /// Only acts on black-and-white rows: other unfixed rows of the same color group and group id
    /// get the opposite value. Selecting one white clears the other unfixed whites of that group;
    /// clearing it selects them. Only rows the current filter keeps are visited.
    /// </summary>
    private void DeselectOtherBlackWhites(ColumnView view, CombinatoricsParametersDS.IngredientRow row, bool newValue)
    {
        if (row.IngredientGroupID == (int)IngredientGroupType.IngredientGroupTypeEnum.BlackAndWhite)
        {
            int colorGroup = row.ColorGroup;
            for (int i = 0; i < view.DataRowCount; i++)
            {
                var otherRow = view.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;

                if (otherRow != row && otherRow.ColorGroup == colorGroup && !otherRow.fix && row.IngredientGroupID == otherRow.IngredientGroupID)
                {
                    SetSelected(otherRow, !newValue);
                }
            }
        }
    }

    /// <summary>
    /// Selecting copies Mandatory, Pot1 to Pot3 and fix from the meaning of the row's ingredient
    /// group, print meanings for the ink industry and plastic and paint meanings otherwise;
    /// deselecting clears all five flags.
    /// </summary>
    private void SetSelected(CombinatoricsParametersDS.IngredientRow row, bool newValue)
    {
        row.InCalculation = newValue;
        if (newValue)
        {
            var grp = IngredientGroupType.FromEnum((IngredientGroupType.IngredientGroupTypeEnum)row.IngredientGroupID);
            ISelectedMeaning selectedMeaning = ColorantSetPreview?.Invoke()?.IsInkIndustry() is true
                ? SelectedMeaningForPrint.FromIngredientGroup(grp)
                : SelectedMeaningForPlasticAndPaint.FromIngredientGroup(grp);

            row.Mandatory = selectedMeaning.Mandatory;
            row.Pot1 = selectedMeaning.Pot1;
            row.Pot2 = selectedMeaning.Pot2;
            row.Pot3 = selectedMeaning.Pot3;
            row.fix = selectedMeaning.Fix;
        }
        else
        {
            row.Mandatory = false;
            row.Pot1 = false;
            row.Pot2 = false;
            row.Pot3 = false;
            row.fix = false;
        }
    }

    /// <summary>
    /// Commits a pending edit when focus leaves the control, so the host reads current values.
    /// </summary>
    private void SimpleColorantSelectionControl_Leave(object sender, EventArgs e)
    {
        FinishPendingEditor();
    }

    /// <summary>
    /// Fills each unbound column by matching the row's Ingredient_OID against the ingredient table;
    /// among matches with a non-null value the last one wins, and with no match the value stays as
    /// the grid passed it. Writes back from the grid are ignored.
    /// </summary>
    private void gridViewIngredientSelection_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
        var view = sender as GridView;
        if (view is not null && ingredients is not null)
        {
            // The id is parsed before the column is checked, so every unbound request needs a cell
            // text in Guid format, or Guid.Parse throws.
            var ingredientOid = Guid.Parse(view.GetListSourceRowCellValue(e.ListSourceRowIndex, "Ingredient_OID")!.ToString()!);

            //Visa laddat värde ur datasettet (samma gäller för Lotnr och bindningskoncentration)
            if (e.Column.FieldName == "colLotNo" && e.IsGetData)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid)
                             .Where(ingredientRow => !ingredientRow.IsLotNoNull()))
                {
                    e.Value = ingredientRow.LotNo;
                }
            }
            else if (e.Column.FieldName == "colColorIndex" && e.IsGetData)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid)
                             .Where(ingredientRow => !ingredientRow.IsColorIndexNull()))
                {
                    e.Value = ingredientRow.ColorIndex;
                }
            }
            else if (e.Column.FieldName == "colBindConc" && e.IsGetData)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid)
                             .Where(ingredientRow => !ingredientRow.IsBindConcNull()))
                {
                    e.Value = ingredientRow.BindConc;
                }
            }
            else if (e.Column.FieldName == "colConc" && e.IsGetData)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid)
                             .Where(ingredientRow => !ingredientRow.IsConcNull()))
                {
                    e.Value = ingredientRow.Conc;
                }
            }
            else if (e.Column.FieldName == "colName" && e.IsGetData)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid)
                             .Where(ingredientRow => !ingredientRow.IsNameNull()))
                {
                    e.Value = ingredientRow.Name;
                }
            }
            else if (e.Column.FieldName == "colProductCode" && e.IsGetData)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid)
                             .Where(ingredientRow => !ingredientRow.IsProductCodeNull()))
                {
                    e.Value = ingredientRow.ProductCode;
                }
            }
            else if (e.Column.FieldName == "colStrength" && e.IsGetData)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in ingredients.Where(ingredientRow => ingredientRow.Ingredient_OID == ingredientOid)
                             .Where(ingredientRow => !ingredientRow.IsStrengthNull()))
                {
                    e.Value = ingredientRow.Strength;
                }
            }
        }
    }

    /// <summary>
    /// Frees the designer component container, if one exists, before the base control disposes
    /// itself.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Built by the designer: columns whose field name begins with "col" are unbound and served by
    /// the unbound-data handler, rows are sorted by ingredient name, and the cell-draw,
    /// unbound-data, mouse-up and leave handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleColorantSelectionControl));
        var editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
        var serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
        var serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
        var serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
        var serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
        this.gridControlSimple = new Selratia.XtraGrid.SelratiaGridControl();
        this.gridViewIngredientSelection = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colDisplayColor = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colColorGroup = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colIngredient = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colPrice = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSelected = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.colFixed = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colFixedConc = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.colIngredientGroupID = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colDensity = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colLowConcLimit = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colUpperConcLimit = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colIngredientOID = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colColorIndex = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colConc = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colBindConc = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colLotNo = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colStrength = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemButtonEditMeasureLeftover = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        this.gridColumnMeasureLeftover = new DevExpress.XtraGrid.Columns.GridColumn();
        ((System.ComponentModel.ISupportInitialize)(this.gridControlSimple)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredientSelection)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditMeasureLeftover)).BeginInit();
        this.SuspendLayout();
        // 
        // gridControlSimple
        // 
        resources.ApplyResources(this.gridControlSimple, "gridControlSimple");
        this.gridControlSimple.MainView = this.gridViewIngredientSelection;
        this.gridControlSimple.Name = "gridControlSimple";
        this.gridControlSimple.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemTextEdit1,
            this.repositoryItemButtonEditMeasureLeftover});
        this.gridControlSimple.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewIngredientSelection});
        // 
        // gridViewIngredientSelection
        // 
        this.gridViewIngredientSelection.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
        this.gridViewIngredientSelection.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDisplayColor,
            this.colColorGroup,
            this.colIngredient,
            this.colPrice,
            this.colSelected,
            this.colFixed,
            this.colFixedConc,
            this.colIngredientGroupID,
            this.colDensity,
            this.colLowConcLimit,
            this.colUpperConcLimit,
            this.colIngredientOID,
            this.colColorIndex,
            this.colConc,
            this.colBindConc,
            this.colName,
            this.colLotNo,
            this.colProductCode,
            this.colStrength,
            this.gridColumnMeasureLeftover});
        this.gridViewIngredientSelection.GridControl = this.gridControlSimple;
        resources.ApplyResources(this.gridViewIngredientSelection, "gridViewIngredientSelection");
        this.gridViewIngredientSelection.Name = "gridViewIngredientSelection";
        this.gridViewIngredientSelection.OptionsView.ShowDetailButtons = false;
        this.gridViewIngredientSelection.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridViewIngredientSelection.OptionsView.ShowGroupPanel = false;
        this.gridViewIngredientSelection.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colIngredient, DevExpress.Data.ColumnSortOrder.Ascending)});
        this.gridViewIngredientSelection.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewIngredientSelection_CustomDrawCell);
        this.gridViewIngredientSelection.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewIngredientSelection_CustomUnboundColumnData);
        this.gridViewIngredientSelection.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewIngredientSelection_MouseUp);
        // 
        // colDisplayColor
        // 
        this.colDisplayColor.FieldName = "DisplayColorOverWhiteBlack";
        this.colDisplayColor.Name = "colDisplayColor";
        this.colDisplayColor.OptionsColumn.AllowEdit = false;
        this.colDisplayColor.OptionsColumn.AllowFocus = false;
        this.colDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colDisplayColor.OptionsColumn.AllowMove = false;
        this.colDisplayColor.OptionsColumn.AllowShowHide = false;
        this.colDisplayColor.OptionsColumn.AllowSize = false;
        this.colDisplayColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colDisplayColor.OptionsColumn.FixedWidth = true;
        this.colDisplayColor.OptionsColumn.ReadOnly = true;
        this.colDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
        this.colDisplayColor.OptionsFilter.AllowFilter = false;
        resources.ApplyResources(this.colDisplayColor, "colDisplayColor");
        // 
        // colColorGroup
        // 
        resources.ApplyResources(this.colColorGroup, "colColorGroup");
        this.colColorGroup.FieldName = "ColorGroup";
        this.colColorGroup.Name = "colColorGroup";
        this.colColorGroup.OptionsColumn.AllowEdit = false;
        this.colColorGroup.OptionsColumn.AllowFocus = false;
        this.colColorGroup.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colColorGroup.OptionsColumn.AllowMove = false;
        this.colColorGroup.OptionsColumn.AllowShowHide = false;
        this.colColorGroup.OptionsColumn.AllowSize = false;
        this.colColorGroup.OptionsColumn.FixedWidth = true;
        this.colColorGroup.OptionsColumn.ReadOnly = true;
        this.colColorGroup.OptionsColumn.ShowInCustomizationForm = false;
        this.colColorGroup.OptionsFilter.AllowFilter = false;
        // 
        // colIngredient
        // 
        resources.ApplyResources(this.colIngredient, "colIngredient");
        this.colIngredient.FieldName = "Name";
        this.colIngredient.Name = "colIngredient";
        this.colIngredient.OptionsColumn.AllowEdit = false;
        this.colIngredient.OptionsColumn.AllowFocus = false;
        this.colIngredient.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colIngredient.OptionsColumn.AllowMove = false;
        this.colIngredient.OptionsColumn.AllowShowHide = false;
        this.colIngredient.OptionsColumn.ReadOnly = true;
        this.colIngredient.OptionsColumn.ShowInCustomizationForm = false;
        this.colIngredient.OptionsFilter.AllowFilter = false;
        // 
        // colPrice
        // 
        resources.ApplyResources(this.colPrice, "colPrice");
        this.colPrice.DisplayFormat.FormatString = "n2";
        this.colPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colPrice.FieldName = "Price";
        this.colPrice.Name = "colPrice";
        this.colPrice.OptionsColumn.AllowEdit = false;
        this.colPrice.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colPrice.OptionsColumn.AllowMove = false;
        this.colPrice.OptionsColumn.AllowShowHide = false;
        this.colPrice.OptionsColumn.AllowSize = false;
        this.colPrice.OptionsColumn.FixedWidth = true;
        this.colPrice.OptionsColumn.ReadOnly = true;
        this.colPrice.OptionsColumn.ShowInCustomizationForm = false;
        this.colPrice.OptionsFilter.AllowFilter = false;
        // 
        // colSelected
        // 
        this.colSelected.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
        this.colSelected.AppearanceHeader.Font = ((System.Drawing.Font)(resources.GetObject("colSelected.AppearanceHeader.Font")));
        this.colSelected.AppearanceHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
        this.colSelected.AppearanceHeader.Options.UseBackColor = true;
        this.colSelected.AppearanceHeader.Options.UseFont = true;
        this.colSelected.AppearanceHeader.Options.UseForeColor = true;
        resources.ApplyResources(this.colSelected, "colSelected");
        this.colSelected.ColumnEdit = this.repositoryItemCheckEdit1;
        this.colSelected.FieldName = "InCalculation";
        this.colSelected.Name = "colSelected";
        this.colSelected.OptionsColumn.AllowEdit = false;
        this.colSelected.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colSelected.OptionsColumn.AllowMove = false;
        this.colSelected.OptionsColumn.AllowShowHide = false;
        this.colSelected.OptionsColumn.AllowSize = false;
        this.colSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colSelected.OptionsColumn.FixedWidth = true;
        this.colSelected.OptionsColumn.ShowInCustomizationForm = false;
        this.colSelected.OptionsFilter.AllowFilter = false;
        // 
        // repositoryItemCheckEdit1
        // 
        this.repositoryItemCheckEdit1.AllowGrayed = true;
        resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
        this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
        // 
        // colFixed
        // 
        resources.ApplyResources(this.colFixed, "colFixed");
        this.colFixed.ColumnEdit = this.repositoryItemCheckEdit1;
        this.colFixed.FieldName = "fix";
        this.colFixed.Name = "colFixed";
        this.colFixed.OptionsColumn.AllowEdit = false;
        this.colFixed.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colFixed.OptionsColumn.AllowMove = false;
        this.colFixed.OptionsColumn.AllowShowHide = false;
        this.colFixed.OptionsColumn.AllowSize = false;
        this.colFixed.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colFixed.OptionsColumn.FixedWidth = true;
        this.colFixed.OptionsColumn.ShowInCustomizationForm = false;
        this.colFixed.OptionsFilter.AllowFilter = false;
        // 
        // colFixedConc
        // 
        resources.ApplyResources(this.colFixedConc, "colFixedConc");
        this.colFixedConc.ColumnEdit = this.repositoryItemTextEdit1;
        this.colFixedConc.DisplayFormat.FormatString = "f2";
        this.colFixedConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colFixedConc.FieldName = "fixConc";
        this.colFixedConc.Name = "colFixedConc";
        this.colFixedConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colFixedConc.OptionsColumn.AllowMove = false;
        this.colFixedConc.OptionsColumn.AllowShowHide = false;
        this.colFixedConc.OptionsColumn.AllowSize = false;
        this.colFixedConc.OptionsColumn.FixedWidth = true;
        this.colFixedConc.OptionsColumn.ShowInCustomizationForm = false;
        this.colFixedConc.OptionsFilter.AllowFilter = false;
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // colIngredientGroupID
        // 
        resources.ApplyResources(this.colIngredientGroupID, "colIngredientGroupID");
        this.colIngredientGroupID.FieldName = "IngredientGroupID";
        this.colIngredientGroupID.Name = "colIngredientGroupID";
        this.colIngredientGroupID.OptionsColumn.AllowFocus = false;
        this.colIngredientGroupID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colIngredientGroupID.OptionsColumn.AllowMove = false;
        this.colIngredientGroupID.OptionsColumn.AllowShowHide = false;
        this.colIngredientGroupID.OptionsColumn.AllowSize = false;
        this.colIngredientGroupID.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colDensity
        // 
        resources.ApplyResources(this.colDensity, "colDensity");
        this.colDensity.FieldName = "Density";
        this.colDensity.Name = "colDensity";
        // 
        // colLowConcLimit
        // 
        resources.ApplyResources(this.colLowConcLimit, "colLowConcLimit");
        this.colLowConcLimit.FieldName = "LowConcLimit";
        this.colLowConcLimit.Name = "colLowConcLimit";
        // 
        // colUpperConcLimit
        // 
        resources.ApplyResources(this.colUpperConcLimit, "colUpperConcLimit");
        this.colUpperConcLimit.FieldName = "UpperConcLimit";
        this.colUpperConcLimit.Name = "colUpperConcLimit";
        // 
        // colIngredientOID
        // 
        resources.ApplyResources(this.colIngredientOID, "colIngredientOID");
        this.colIngredientOID.FieldName = "Ingredient_OID";
        this.colIngredientOID.Name = "colIngredientOID";
        this.colIngredientOID.OptionsColumn.AllowFocus = false;
        this.colIngredientOID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colIngredientOID.OptionsColumn.AllowMove = false;
        this.colIngredientOID.OptionsColumn.AllowShowHide = false;
        this.colIngredientOID.OptionsColumn.AllowSize = false;
        this.colIngredientOID.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colColorIndex
        // 
        resources.ApplyResources(this.colColorIndex, "colColorIndex");
        this.colColorIndex.FieldName = "colColorIndex";
        this.colColorIndex.Name = "colColorIndex";
        this.colColorIndex.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colConc
        // 
        resources.ApplyResources(this.colConc, "colConc");
        this.colConc.FieldName = "colConc";
        this.colConc.Name = "colConc";
        this.colConc.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
        // 
        // colBindConc
        // 
        resources.ApplyResources(this.colBindConc, "colBindConc");
        this.colBindConc.FieldName = "colBindConc";
        this.colBindConc.Name = "colBindConc";
        this.colBindConc.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "colName";
        this.colName.Name = "colName";
        this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colLotNo
        // 
        resources.ApplyResources(this.colLotNo, "colLotNo");
        this.colLotNo.FieldName = "colLotNo";
        this.colLotNo.Name = "colLotNo";
        this.colLotNo.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colProductCode
        // 
        resources.ApplyResources(this.colProductCode, "colProductCode");
        this.colProductCode.FieldName = "colProductCode";
        this.colProductCode.Name = "colProductCode";
        this.colProductCode.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colStrength
        // 
        resources.ApplyResources(this.colStrength, "colStrength");
        this.colStrength.FieldName = "colStrength";
        this.colStrength.Name = "colStrength";
        this.colStrength.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
        // 
        // repositoryItemButtonEditMeasureLeftover
        // 
        resources.ApplyResources(this.repositoryItemButtonEditMeasureLeftover, "repositoryItemButtonEditMeasureLeftover");
        this.repositoryItemButtonEditMeasureLeftover.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons"))), resources.GetString("repositoryItemButtonEditMeasureLeftover.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons5"))), editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("repositoryItemButtonEditMeasureLeftover.Buttons6"), resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons9"))))});
        this.repositoryItemButtonEditMeasureLeftover.Name = "repositoryItemButtonEditMeasureLeftover";
        // 
        // gridColumnMeasureLeftover
        // 
        this.gridColumnMeasureLeftover.ColumnEdit = this.repositoryItemButtonEditMeasureLeftover;
        this.gridColumnMeasureLeftover.Name = "gridColumnMeasureLeftover";
        this.gridColumnMeasureLeftover.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
        resources.ApplyResources(this.gridColumnMeasureLeftover, "gridColumnMeasureLeftover");
        // 
        // SimpleColorantSelectionControl
        // 
        this.Controls.Add(this.gridControlSimple);
        this.Name = "SimpleColorantSelectionControl";
        resources.ApplyResources(this, "$this");
        this.Leave += new System.EventHandler(this.SimpleColorantSelectionControl_Leave);
        ((System.ComponentModel.ISupportInitialize)(this.gridControlSimple)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredientSelection)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditMeasureLeftover)).EndInit();
        this.ResumeLayout(false);

    }
}
