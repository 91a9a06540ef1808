/*
 * Lets the user choose which ingredients of TaskController.CombinatoricsParameters take part in a
 * calculation. It shows them in a master-detail grid whose main view lists IngredientGroup rows
 * and whose nested views show ingredients and their attached ingredients. The flag columns cannot
 * be edited in place. Instead, the MouseDown handlers toggle Mandatory, Pot1–Pot3 and fix directly
 * on the typed data rows, and SetMandatory and SetInCalculation then restore the rules between
 * those flags. OK commits every pending row change with AcceptChanges and Cancel discards them
 * with RejectChanges; both dispose the grid before closing.
 */
using Selratia.Images;
using C5.Windows.Utils;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Localization.Abstractions;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    /// <summary>
    /// Dialog built on BaseForm; apart from its controls it keeps no state and works only on the
    /// dataset reached through TaskController.
    /// </summary>
    public class ColorantSelectionForm : BaseForm
    {
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraGrid.GridControl gridControlColorantSelection;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColorantSelection;
        private DevExpress.XtraEditors.PanelControl panelBottom;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIngredientGroup;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorGroup;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorant;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPrice;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnMandatory;
        /// <summary>
        /// The Pot column headers are styled like links, and a click on a header toggles that flag
        /// for the whole view in gridViewIngredient_MouseDown.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPot1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPot2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPot3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLowerLimit;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUpperLimit;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDependentIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;        
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookUpEditDependentIngredient;        
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDisplayColor1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDisplayColorWhiteBlack;
        /// <summary>
        /// Toggled by a cell click; gridColumnFixedConc shows a value only on rows where this flag
        /// is set.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gridFixed;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFixedConc;
        private readonly System.ComponentModel.Container components;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRemoveDependent;
        /// <summary>
        /// The captions of both hyperlink editors come from localized literals at load, replacing
        /// whatever the resources set.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit hyperLinkRemoveDependent;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit hyperLinkAddDependent;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRatio;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnAttachToParent;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;

        public ColorantSelectionForm()
        {
            InitializeComponent();
            // The form icon comes from the shared ImageLoader instance.
            ImageLoader instance = ImageLoader.Instance;
            this.Icon = instance.GetColormatchIcon();            
        }

        private void ColorantSelectionForm_Load(object sender, EventArgs e)
        {          
            // Binding must happen before the loop below, because RowCount only counts rows once a
            // data source is set.
            gridControlColorantSelection.DataSource = TaskController.CombinatoricsParameters.IngredientGroup;
            for (int i = 0; i < gridViewColorantSelection.RowCount; i++)
            {
                // Every group row is opened at load so its ingredients are visible without
                // clicking.
                gridViewColorantSelection.SetMasterRowExpanded(i, true);
            }            
            // Load runs after the constructor, so these captions override the resource values
            // applied in InitializeComponent.
            Literals instance = Literals.Instance;
            this.hyperLinkRemoveDependent.Caption = instance.GetLiteral("REMOVE");
            this.hyperLinkAddDependent.Caption = instance.GetLiteral("ATTACH");
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {                        
            // Commits every changed, added or deleted row in the dataset, including attached rows
            // removed in this dialog, so they become the new baseline.
            TaskController.CombinatoricsParameters.AcceptChanges();
            this.gridControlColorantSelection.Dispose();
            base.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Rolls every row back to its last accepted state; attached rows deleted here are
            // restored and toggled flags return to their old values.
            TaskController.CombinatoricsParameters.RejectChanges();          
            this.gridControlColorantSelection.Dispose();
            base.Close();
        }

        /// <summary>
        /// Custom cell painting for the ingredient view; GetDataRow is cast to the typed
        /// IngredientRow, so this view must be bound to Ingredient rows.
        /// </summary>
        private void gridViewIngredient_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView gridView = sender as GridView;
            if (e.Column.Name == "gridColumnDisplayColorWhiteBlack")
            {
                // The colour swatch is painted by the helper, and returning here skips the
                // fixed-concentration check for this column.
                DevExpressHelperWin.DrawColorPreview(e);
                return;
            }
            if (e.Column.Name == "gridColumnFixedConc")
            {
                CombinatoricsParametersDS.IngredientRow ingredientRow = gridView.GetDataRow(e.RowHandle) as CombinatoricsParametersDS.IngredientRow;
                // IsfixNull is tested first because reading a typed column that holds DBNull
                // throws; on a null or false fix the cell is marked handled without drawing, so it
                // stays blank. Example: fix false with fixConc 2.5 shows nothing, while fix true
                // shows 2.50 through the f2 format.
                if (ingredientRow.IsfixNull() || !ingredientRow.fix)
                {
                    e.Handled = true;
                }
            }
        }

        private void gridViewDependentIngredient_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Only the colour column of the attached-ingredient view gets custom painting; all
            // other cells draw normally.
            if (e.Column.Name == this.gridColumnDisplayColor1.Name)
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }

        private void gridViewIngredient_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView gridView = sender as GridView;
            // Negative handles are not data rows, so there is no IngredientRow to inspect.
            if (e.RowHandle < 0)
            {
                return;
            }
            CombinatoricsParametersDS.IngredientRow ingredientRow = gridView.GetDataRow(e.RowHandle) as CombinatoricsParametersDS.IngredientRow;
            // An ingredient with at least one attached row gets a solid blue indicator, and
            // Handled suppresses the default indicator drawing.
            if (ingredientRow.GetAttachedIngredientRows().Length != 0)
            {
                e.Graphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Blue), e.Bounds);
                e.Handled = true;
            }
        }

        private void gridViewIngredient_MouseDown(object sender, MouseEventArgs e)
        {
            GridView gridView = sender as GridView;
            // The click position decides the action: a header in the column panel toggles a whole
            // column, and a data cell toggles one row.
            GridHitInfo gridHitInfo = gridView.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
            if (gridView.DataRowCount > 0 && gridHitInfo.InColumnPanel && gridHitInfo.Column != null)
            {
                if (gridView.DataRowCount > 0 && gridHitInfo.Column.Name == "gridColumnPot1")
                {
                    // The new value is the inverse of the first row's flag, applied to all rows,
                    // so a mixed column becomes uniform. Example: Pot1 true, false, true gives
                    // false for all; the next click sets all true.
                    bool pot = !(gridView.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow).Pot1;
                    for (int i = 0; i < gridView.DataRowCount; i++)
                    {
                        CombinatoricsParametersDS.IngredientRow row = gridView.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                        row.Pot1 = pot;
                        // Each row then passes through SetMandatory, which clears Mandatory and
                        // fix if any Pot is still on, for example Pot2 when Pot1 was just turned
                        // off.
                        SetMandatory(row);
                        SetInCalculation(row);
                    }
                }
                if (gridView.DataRowCount > 0 && gridHitInfo.Column.Name == "gridColumnPot2")
                {
                    bool pot = !(gridView.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow).Pot2;
                    for (int j = 0; j < gridView.DataRowCount; j++)
                    {
                        CombinatoricsParametersDS.IngredientRow row2 = gridView.GetDataRow(j) as CombinatoricsParametersDS.IngredientRow;
                        row2.Pot2 = pot;
                        SetMandatory(row2);
                        SetInCalculation(row2);
                    }
                }
                if (gridView.DataRowCount > 0 && gridHitInfo.Column.Name == "gridColumnPot3")
                {
                    bool pot = !(gridView.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow).Pot3;
                    for (int k = 0; k < gridView.DataRowCount; k++)
                    {
                        CombinatoricsParametersDS.IngredientRow row3 = gridView.GetDataRow(k) as CombinatoricsParametersDS.IngredientRow;
                        row3.Pot3 = pot;
                        SetMandatory(row3);
                        SetInCalculation(row3);
                    }
                }
                
            }
            else if (gridView.DataRowCount > 0 && gridHitInfo.InRowCell)
            {
                CombinatoricsParametersDS.IngredientRow ingredientRow = gridView.GetDataRow(gridHitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;
                if (gridHitInfo.Column.Name == "gridFixed")
                {
                    // A null fix becomes false rather than true, so cycles are null to false,
                    // false to true and true to false.
                    bool fix = !ingredientRow.IsfixNull() && !ingredientRow.fix;
                    ingredientRow.fix = fix;
                    if (fix)
                    {
                        // A fixed ingredient is forced to Mandatory and taken out of all three
                        // Pots.
                        ingredientRow.Mandatory = true;
                        ingredientRow.Pot1 = false;
                        ingredientRow.Pot2 = false;
                        ingredientRow.Pot3 = false;                        
                    }
                    else
                    {
                        // Turning fix off resets the fixed concentration to zero, so an old value
                        // does not reappear later.
                        ingredientRow.fixConc = 0.0;
                    }
                    SetInCalculation(ingredientRow);
                }
                if (gridHitInfo.Column.Name == "gridColumnMandatory")
                {
                    // Turning Mandatory on clears the Pots; turning it off clears fix, so fix is
                    // never left true without Mandatory.
                    ingredientRow.Mandatory = !ingredientRow.Mandatory;
                    if (ingredientRow.Mandatory)
                    {
                        ingredientRow.Pot1 = false;
                        ingredientRow.Pot2 = false;
                        ingredientRow.Pot3 = false;
                    }
                    else
                    {
                        ingredientRow.fix = false;
                    }
                    SetInCalculation(ingredientRow);
                }
                if (gridHitInfo.Column.Name == "gridColumnPot1")
                {
                    
                    ingredientRow.Pot1 = !ingredientRow.Pot1;
                    // Toggling any Pot runs the same two helpers, so Pot membership and
                    // Mandatory/fix stay mutually exclusive.
                    SetMandatory(ingredientRow);
                    SetInCalculation(ingredientRow);
                }
                if (gridHitInfo.Column.Name == "gridColumnPot2")
                {
                    ingredientRow.Pot2 = !ingredientRow.Pot2;
                    SetMandatory(ingredientRow);
                    SetInCalculation(ingredientRow);
                }
                if (gridHitInfo.Column.Name == "gridColumnPot3")
                {
                    ingredientRow.Pot3 = !ingredientRow.Pot3;
                    SetMandatory(ingredientRow);
                    SetInCalculation(ingredientRow);
                }
                if (gridHitInfo.Column.Name == "gridColumnAttachToParent")
                {
                    // The attach link passes the clicked ingredient's OID to TaskController, which
                    // handles attaching from there.
                    TaskController.ToAttachIngredientForm(ingredientRow.Ingredient_OID);
                }
            }
            // Runs after every click, including clicks that hit nothing, so the flags, blue
            // indicators and blanked cells repaint from the changed rows.
            gridView.GridControl.RefreshDataSource();
        }

        private void gridViewDependentIngredient_MouseDown(object sender, MouseEventArgs e)
        {
            GridView gridView = sender as GridView;
            GridHitInfo gridHitInfo = gridView.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
            // Acts only on clicks in data cells; rows of this view are cast to
            // AttachedIngredientRow.
            if (gridView.DataRowCount > 0 && gridHitInfo.InRowCell)
            {
                CombinatoricsParametersDS.AttachedIngredientRow attachedIngredientRow = gridView.GetDataRow(gridHitInfo.RowHandle) as CombinatoricsParametersDS.AttachedIngredientRow;               
                // The attached row is marked deleted at once, and the detail view is
                // refreshed so that it disappears.
                if (gridHitInfo.Column.Name == "gridColumnRemoveDependent")
                {                                
                    attachedIngredientRow.Delete();
                    gridView.GridControl.RefreshDataSource();
                }                
            }
        }

        /// <summary>
        /// InCalculation is the OR of Mandatory and the three Pots. Example: Mandatory false, Pot2
        /// true gives true; all four false gives false. It must be called after every flag change.
        /// </summary>
        private static void SetInCalculation(CombinatoricsParametersDS.IngredientRow row)
        {
            row.InCalculation = row.Mandatory || row.Pot1 || row.Pot2 || row.Pot3;
        }

        private static void SetMandatory(CombinatoricsParametersDS.IngredientRow row)
        {
            // If no Pot is set, the row is left unchanged. Mandatory and fix are only cleared
            // while at least one Pot is on.
            if (row.Pot1 || row.Pot2 || row.Pot3)
            {
                row.Mandatory = false;
                row.fix = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container when it exists before the base form
            // disposes its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColorantSelectionForm));
            GridLevelNode gridLevelNode2 = new GridLevelNode();
            this.gridViewDependentIngredient = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnDisplayColor1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRatio = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRemoveDependent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.hyperLinkRemoveDependent = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.gridControlColorantSelection = new DevExpress.XtraGrid.GridControl();
            this.gridViewIngredient = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnDisplayColorWhiteBlack = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColorGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColorant = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAttachToParent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.hyperLinkAddDependent = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.gridColumnPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMandatory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumnPot1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPot2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPot3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnLowerLimit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUpperLimit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridFixed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFixedConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridViewColorantSelection = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnIngredientGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.lookUpEditDependentIngredient = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.panelBottom = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDependentIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkRemoveDependent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColorantSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkAddDependent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColorantSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDependentIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridViewDependentIngredient
            // 
            this.gridViewDependentIngredient.Columns.AddRange(new GridColumn[] {
            this.gridColumnDisplayColor1,
            this.gridColumnName,
            this.gridColumnRatio,
            this.gridColumnRemoveDependent});
            this.gridViewDependentIngredient.FixedLineWidth = 3;
            this.gridViewDependentIngredient.GridControl = this.gridControlColorantSelection;
            resources.ApplyResources(this.gridViewDependentIngredient, "gridViewDependentIngredient");
            this.gridViewDependentIngredient.Name = "gridViewDependentIngredient";
            this.gridViewDependentIngredient.OptionsCustomization.AllowFilter = false;
            this.gridViewDependentIngredient.OptionsCustomization.AllowGroup = false;
            this.gridViewDependentIngredient.OptionsCustomization.AllowSort = false;
            this.gridViewDependentIngredient.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridViewDependentIngredient.OptionsDetail.AllowZoomDetail = false;
            this.gridViewDependentIngredient.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewDependentIngredient.OptionsDetail.SmartDetailExpand = false;
            this.gridViewDependentIngredient.OptionsView.RowAutoHeight = true;
            this.gridViewDependentIngredient.OptionsView.ShowDetailButtons = false;
            this.gridViewDependentIngredient.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewDependentIngredient.OptionsView.ShowGroupPanel = false;
            this.gridViewDependentIngredient.OptionsView.ShowIndicator = false;
            this.gridViewDependentIngredient.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridViewDependentIngredient_CustomDrawCell);
            this.gridViewDependentIngredient.MouseDown += new MouseEventHandler(this.gridViewDependentIngredient_MouseDown);
            // 
            // gridColumnDisplayColor1
            // 
            this.gridColumnDisplayColor1.Name = "gridColumnDisplayColor1";
            this.gridColumnDisplayColor1.OptionsColumn.AllowEdit = false;
            this.gridColumnDisplayColor1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColor1.OptionsColumn.AllowMove = false;
            this.gridColumnDisplayColor1.OptionsColumn.AllowSize = false;
            this.gridColumnDisplayColor1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColor1.OptionsColumn.FixedWidth = true;
            this.gridColumnDisplayColor1.OptionsColumn.ReadOnly = true;
            this.gridColumnDisplayColor1.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnDisplayColor1.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.gridColumnDisplayColor1, "gridColumnDisplayColor1");
            // 
            // gridColumnName
            // 
            resources.ApplyResources(this.gridColumnName, "gridColumnName");
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.OptionsColumn.AllowEdit = false;
            this.gridColumnName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnName.OptionsColumn.AllowMove = false;
            this.gridColumnName.OptionsColumn.AllowSize = false;
            this.gridColumnName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnName.OptionsColumn.FixedWidth = true;
            this.gridColumnName.OptionsColumn.ReadOnly = true;
            this.gridColumnName.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnName.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnRatio
            // 
            resources.ApplyResources(this.gridColumnRatio, "gridColumnRatio");
            this.gridColumnRatio.MinWidth = 60;
            this.gridColumnRatio.Name = "gridColumnRatio";
            this.gridColumnRatio.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRatio.OptionsColumn.AllowMove = false;
            this.gridColumnRatio.OptionsColumn.AllowSize = false;
            this.gridColumnRatio.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRatio.OptionsColumn.FixedWidth = true;
            this.gridColumnRatio.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnRatio.OptionsFilter.AllowFilter = false;
            this.gridColumnRemoveDependent.ColumnEdit = this.hyperLinkRemoveDependent;
            this.gridColumnRemoveDependent.Name = "gridColumnRemoveDependent";
            resources.ApplyResources(this.gridColumnRemoveDependent, "gridColumnRemoveDependent");
            resources.ApplyResources(this.hyperLinkRemoveDependent, "hyperLinkRemoveDependent");
            this.hyperLinkRemoveDependent.Name = "hyperLinkRemoveDependent";
            // 
            // gridControlColorantSelection
            // 
            resources.ApplyResources(this.gridControlColorantSelection, "gridControlColorantSelection");
            gridLevelNode2.LevelTemplate = this.gridViewDependentIngredient;
            this.gridControlColorantSelection.LevelTree.Nodes.AddRange(new GridLevelNode[] {
            gridLevelNode2});
            this.gridControlColorantSelection.MainView = this.gridViewColorantSelection;
            this.gridControlColorantSelection.Name = "gridControlColorantSelection";
            this.gridControlColorantSelection.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemColorEdit1,
            this.repositoryItemTextEdit1,
            this.lookUpEditDependentIngredient,
            this.hyperLinkRemoveDependent,
            this.repositoryItemButtonEdit1,
            this.hyperLinkAddDependent});
            this.gridControlColorantSelection.ViewCollection.AddRange(new BaseView[] {
            this.gridViewIngredient,
            this.gridViewColorantSelection,
            this.gridViewDependentIngredient});
            // 
            // gridViewIngredient
            // 
            this.gridViewIngredient.Appearance.HorzLine.BackColor = System.Drawing.SystemColors.Control;
            this.gridViewIngredient.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridViewIngredient.Appearance.RowSeparator.BackColor = System.Drawing.SystemColors.Control;
            this.gridViewIngredient.Appearance.RowSeparator.Options.UseBackColor = true;
            this.gridViewIngredient.Columns.AddRange(new GridColumn[] {
            this.gridColumnDisplayColorWhiteBlack,
            this.gridColumnColorGroup,
            this.gridColumnColorant,
            this.gridColumnAttachToParent,
            this.gridColumnPrice,
            this.gridColumnMandatory,
            this.gridColumnPot1,
            this.gridColumnPot2,
            this.gridColumnPot3,
            this.gridColumnLowerLimit,
            this.gridColumnUpperLimit,
            this.gridFixed,
            this.gridColumnFixedConc});
            this.gridViewIngredient.DetailHeight = 200;
            this.gridViewIngredient.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.gridViewIngredient.GridControl = this.gridControlColorantSelection;
            resources.ApplyResources(this.gridViewIngredient, "gridViewIngredient");
            this.gridViewIngredient.Name = "gridViewIngredient";
            this.gridViewIngredient.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridViewIngredient.OptionsDetail.SmartDetailHeight = true;
            this.gridViewIngredient.OptionsView.ShowChildrenInGroupPanel = true;
            this.gridViewIngredient.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewIngredient.OptionsView.ShowGroupPanel = false;
            this.gridViewIngredient.PreviewFieldName = "Name";
            this.gridViewIngredient.SortInfo.AddRange(new GridColumnSortInfo[] {
            new GridColumnSortInfo(this.gridColumnColorGroup, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewIngredient.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.gridViewIngredient_CustomDrawRowIndicator);
            this.gridViewIngredient.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridViewIngredient_CustomDrawCell);
            this.gridViewIngredient.MouseDown += new MouseEventHandler(this.gridViewIngredient_MouseDown);
            // 
            // gridColumnDisplayColorWhiteBlack
            // 
            this.gridColumnDisplayColorWhiteBlack.AppearanceCell.BackColor = System.Drawing.Color.Transparent;
            this.gridColumnDisplayColorWhiteBlack.AppearanceCell.Options.UseBackColor = true;
            this.gridColumnDisplayColorWhiteBlack.Name = "gridColumnDisplayColorWhiteBlack";
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowEdit = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowFocus = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowMove = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowSize = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.FixedWidth = true;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.ReadOnly = true;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.gridColumnDisplayColorWhiteBlack, "gridColumnDisplayColorWhiteBlack");
            // 
            // gridColumnColorGroup
            // 
            resources.ApplyResources(this.gridColumnColorGroup, "gridColumnColorGroup");
            this.gridColumnColorGroup.Name = "gridColumnColorGroup";
            this.gridColumnColorGroup.OptionsColumn.AllowEdit = false;
            this.gridColumnColorGroup.OptionsColumn.AllowFocus = false;
            this.gridColumnColorGroup.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnColorGroup.OptionsColumn.AllowMove = false;
            this.gridColumnColorGroup.OptionsColumn.AllowSize = false;
            this.gridColumnColorGroup.OptionsColumn.FixedWidth = true;
            this.gridColumnColorGroup.OptionsColumn.ReadOnly = true;
            this.gridColumnColorGroup.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnColorGroup.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnColorant
            // 
            resources.ApplyResources(this.gridColumnColorant, "gridColumnColorant");
            this.gridColumnColorant.MinWidth = 100;
            this.gridColumnColorant.Name = "gridColumnColorant";
            this.gridColumnColorant.OptionsColumn.AllowEdit = false;
            this.gridColumnColorant.OptionsColumn.AllowFocus = false;
            this.gridColumnColorant.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnColorant.OptionsColumn.AllowMove = false;
            this.gridColumnColorant.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnColorant.OptionsColumn.ReadOnly = true;
            this.gridColumnColorant.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnColorant.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnAttachToParent
            // 
            this.gridColumnAttachToParent.ColumnEdit = this.hyperLinkAddDependent;
            this.gridColumnAttachToParent.Name = "gridColumnAttachToParent";
            this.gridColumnAttachToParent.OptionsColumn.AllowEdit = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowFocus = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnAttachToParent.OptionsColumn.AllowMove = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowSize = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnAttachToParent.OptionsColumn.FixedWidth = true;
            this.gridColumnAttachToParent.OptionsColumn.ReadOnly = true;
            this.gridColumnAttachToParent.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnAttachToParent.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.gridColumnAttachToParent, "gridColumnAttachToParent");
            resources.ApplyResources(this.hyperLinkAddDependent, "hyperLinkAddDependent");
            this.hyperLinkAddDependent.Name = "hyperLinkAddDependent";
            // 
            // gridColumnPrice
            // 
            resources.ApplyResources(this.gridColumnPrice, "gridColumnPrice");
            this.gridColumnPrice.Name = "gridColumnPrice";
            this.gridColumnPrice.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPrice.OptionsColumn.AllowMove = false;
            this.gridColumnPrice.OptionsColumn.AllowSize = false;
            this.gridColumnPrice.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPrice.OptionsColumn.FixedWidth = true;
            this.gridColumnPrice.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPrice.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnMandatory
            // 
            resources.ApplyResources(this.gridColumnMandatory, "gridColumnMandatory");
            this.gridColumnMandatory.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumnMandatory.Name = "gridColumnMandatory";
            this.gridColumnMandatory.OptionsColumn.AllowEdit = false;
            this.gridColumnMandatory.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnMandatory.OptionsColumn.AllowMove = false;
            this.gridColumnMandatory.OptionsColumn.AllowSize = false;
            this.gridColumnMandatory.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnMandatory.OptionsColumn.FixedWidth = true;
            this.gridColumnMandatory.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnMandatory.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gridColumnPot1
            // 
            this.gridColumnPot1.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
            this.gridColumnPot1.AppearanceHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.gridColumnPot1.AppearanceHeader.Options.UseFont = true;
            this.gridColumnPot1.AppearanceHeader.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnPot1, "gridColumnPot1");
            this.gridColumnPot1.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumnPot1.Name = "gridColumnPot1";
            this.gridColumnPot1.OptionsColumn.AllowEdit = false;
            this.gridColumnPot1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot1.OptionsColumn.AllowMove = false;
            this.gridColumnPot1.OptionsColumn.AllowSize = false;
            this.gridColumnPot1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot1.OptionsColumn.FixedWidth = true;
            this.gridColumnPot1.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPot1.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnPot2
            // 
            this.gridColumnPot2.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.gridColumnPot2.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
            this.gridColumnPot2.AppearanceHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.gridColumnPot2.AppearanceHeader.Options.UseBackColor = true;
            this.gridColumnPot2.AppearanceHeader.Options.UseFont = true;
            this.gridColumnPot2.AppearanceHeader.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnPot2, "gridColumnPot2");
            this.gridColumnPot2.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumnPot2.Name = "gridColumnPot2";
            this.gridColumnPot2.OptionsColumn.AllowEdit = false;
            this.gridColumnPot2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot2.OptionsColumn.AllowMove = false;
            this.gridColumnPot2.OptionsColumn.AllowSize = false;
            this.gridColumnPot2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot2.OptionsColumn.FixedWidth = true;
            this.gridColumnPot2.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPot2.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnPot3
            // 
            this.gridColumnPot3.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.gridColumnPot3.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
            this.gridColumnPot3.AppearanceHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.gridColumnPot3.AppearanceHeader.Options.UseBackColor = true;
            this.gridColumnPot3.AppearanceHeader.Options.UseFont = true;
            this.gridColumnPot3.AppearanceHeader.Options.UseForeColor = true;
            resources.ApplyResources(this.gridColumnPot3, "gridColumnPot3");
            this.gridColumnPot3.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumnPot3.Name = "gridColumnPot3";
            this.gridColumnPot3.OptionsColumn.AllowEdit = false;
            this.gridColumnPot3.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot3.OptionsColumn.AllowMove = false;
            this.gridColumnPot3.OptionsColumn.AllowSize = false;
            this.gridColumnPot3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot3.OptionsColumn.FixedWidth = true;
            this.gridColumnPot3.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPot3.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnLowerLimit
            // 
            resources.ApplyResources(this.gridColumnLowerLimit, "gridColumnLowerLimit");
            this.gridColumnLowerLimit.Name = "gridColumnLowerLimit";
            this.gridColumnLowerLimit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnLowerLimit.OptionsColumn.AllowMove = false;
            this.gridColumnLowerLimit.OptionsColumn.AllowSize = false;
            this.gridColumnLowerLimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnLowerLimit.OptionsColumn.FixedWidth = true;
            this.gridColumnLowerLimit.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnLowerLimit.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnUpperLimit
            // 
            resources.ApplyResources(this.gridColumnUpperLimit, "gridColumnUpperLimit");
            this.gridColumnUpperLimit.Name = "gridColumnUpperLimit";
            this.gridColumnUpperLimit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUpperLimit.OptionsColumn.AllowMove = false;
            this.gridColumnUpperLimit.OptionsColumn.AllowSize = false;
            this.gridColumnUpperLimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUpperLimit.OptionsColumn.FixedWidth = true;
            this.gridColumnUpperLimit.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnUpperLimit.OptionsFilter.AllowFilter = false;
            // 
            // gridFixed
            // 
            resources.ApplyResources(this.gridFixed, "gridFixed");
            this.gridFixed.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridFixed.Name = "gridFixed";
            this.gridFixed.OptionsColumn.AllowEdit = false;
            this.gridFixed.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridFixed.OptionsColumn.AllowMove = false;
            this.gridFixed.OptionsColumn.AllowSize = false;
            this.gridFixed.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridFixed.OptionsColumn.FixedWidth = true;
            this.gridFixed.OptionsColumn.ShowInCustomizationForm = false;
            this.gridFixed.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnFixedConc
            // 
            resources.ApplyResources(this.gridColumnFixedConc, "gridColumnFixedConc");
            this.gridColumnFixedConc.DisplayFormat.FormatString = "f2";
            this.gridColumnFixedConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnFixedConc.Name = "gridColumnFixedConc";
            this.gridColumnFixedConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnFixedConc.OptionsColumn.AllowMove = false;
            this.gridColumnFixedConc.OptionsColumn.AllowSize = false;
            this.gridColumnFixedConc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnFixedConc.OptionsColumn.FixedWidth = true;
            this.gridColumnFixedConc.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnFixedConc.OptionsFilter.AllowFilter = false;
            // 
            // gridViewColorantSelection
            // 
            this.gridViewColorantSelection.Appearance.HorzLine.BackColor = System.Drawing.SystemColors.Control;
            this.gridViewColorantSelection.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridViewColorantSelection.Appearance.Row.BackColor = System.Drawing.SystemColors.Control;
            this.gridViewColorantSelection.Appearance.Row.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gridViewColorantSelection.Appearance.Row.Options.UseBackColor = true;
            this.gridViewColorantSelection.Appearance.Row.Options.UseFont = true;
            this.gridViewColorantSelection.Appearance.RowSeparator.BackColor = System.Drawing.SystemColors.Control;
            this.gridViewColorantSelection.Appearance.RowSeparator.Options.UseBackColor = true;
            this.gridViewColorantSelection.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewColorantSelection.Columns.AddRange(new GridColumn[] {
            this.gridColumnIngredientGroup});
            this.gridViewColorantSelection.DetailHeight = 50;
            this.gridViewColorantSelection.GridControl = this.gridControlColorantSelection;
            this.gridViewColorantSelection.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            resources.ApplyResources(this.gridViewColorantSelection, "gridViewColorantSelection");
            this.gridViewColorantSelection.Name = "gridViewColorantSelection";
            this.gridViewColorantSelection.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridViewColorantSelection.OptionsCustomization.AllowFilter = false;
            this.gridViewColorantSelection.OptionsCustomization.AllowGroup = false;
            this.gridViewColorantSelection.OptionsCustomization.AllowSort = false;
            this.gridViewColorantSelection.OptionsDetail.SmartDetailHeight = true;
            this.gridViewColorantSelection.OptionsView.ShowChildrenInGroupPanel = true;
            this.gridViewColorantSelection.OptionsView.ShowColumnHeaders = false;
            this.gridViewColorantSelection.OptionsView.ShowGroupedColumns = true;
            this.gridViewColorantSelection.OptionsView.ShowGroupPanel = false;
            this.gridViewColorantSelection.OptionsView.ShowIndicator = false;
            this.gridViewColorantSelection.PreviewLineCount = 8;
            this.gridViewColorantSelection.RowSeparatorHeight = 4;
            resources.ApplyResources(this.gridColumnIngredientGroup, "gridColumnIngredientGroup");
            this.gridColumnIngredientGroup.Name = "gridColumnIngredientGroup";
            this.gridColumnIngredientGroup.OptionsColumn.AllowFocus = false;
            this.gridColumnIngredientGroup.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnIngredientGroup.OptionsColumn.AllowMove = false;
            this.gridColumnIngredientGroup.OptionsColumn.AllowSize = false;
            this.gridColumnIngredientGroup.OptionsColumn.FixedWidth = true;
            this.gridColumnIngredientGroup.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnIngredientGroup.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.repositoryItemColorEdit1, "repositoryItemColorEdit1");
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorEdit1.Buttons"))))});
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // lookUpEditDependentIngredient
            // 
            resources.ApplyResources(this.lookUpEditDependentIngredient, "lookUpEditDependentIngredient");
            this.lookUpEditDependentIngredient.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditDependentIngredient.Buttons"))))});
            this.lookUpEditDependentIngredient.Name = "lookUpEditDependentIngredient";
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // ColorantSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.gridControlColorantSelection);
            this.Name = "ColorantSelectionForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ColorantSelectionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDependentIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkRemoveDependent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColorantSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkAddDependent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColorantSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDependentIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
