/*
 * Builds a read-only DevExpress grid with a fixed set of recipe columns. Only the colour preview,
 * ingredient, concentration and formulation columns start visible; the rest have visible index -1
 * until the owner shows them. Amount columns sum their own field in the footer with two decimals.
 * The unit columns hold text, so their footer uses a custom summary that the handler answers with
 * the strings set through the *InUnit properties. Each of those setters asks the view to recompute
 * its totals. Cells of the colour preview column are drawn by
 * DevExpressHelperWin.DrawColorPreview.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C5.Windows.Utils;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.Controls.UI
{
    /// <summary>
    /// Read-only grid over a sample's SolidRecipe table (SampleDS.SolidRecipe): colour preview,
    /// ingredient, concentration and formulation amounts with their totals in the footer. The
    /// owner binds GridControlSolidRecipe, picks the columns it shows and sets their captions and
    /// formats; the columns are public for that. Columns in user units hold text, so their totals
    /// are given by the owner through the *InUnit properties.
    /// </summary>
    public class SolidRecipeView : XtraUserControl
    {
        /// <summary>
        /// Prefix of the columns the result detail view adds for the auto-corrected recipe; their
        /// unit totals come from the AutoCorrected* properties.
        /// </summary>
        private const string AutoCorrectedPrefix = "AutoCorrected";

        /// <summary>
        /// Container released by Dispose.
        /// </summary>
        private IContainer components;
        private GridControl gridControlSolidRecipe;
        public GridView gridViewSolidRecipe;
        public GridColumn gridColumnColorPreview;
        public GridColumn gridColumnIngredient;
        public GridColumn gridColumnConcentration;
        public GridColumn gridColumnFormulationConcentration;
        public GridColumn gridColumnFormulationInUnit;
        public GridColumn gridColumnFormulationConcentration_1;
        public GridColumn gridColumnDeltaFormulationInUnit;
        public GridColumn gridColumnHeavyInkAmount;
        public GridColumn gridColumnPasteInkAmount;
        public GridColumn gridColumnPRInkAmount;
        public GridColumn gridColumnPrefilled;
        public GridColumn gridColumnPrefilledPercentage;
        public GridColumn gridColumnTotalIngredientAmount;
        public GridColumn gridColumnTotalPercentage;
        public GridColumn gridColumnDispenseYesNo;
        public RepositoryItemCheckEdit repositoryItemCheckEditDispenseYesNo;

        /// <summary>
        /// Footer texts for the unit columns, set by the owner and returned by the custom summary
        /// handler.
        /// </summary>
        private string formulationConcentrationInUnit;
        private string deltaFormulationConcentrationInUnit;
        private string autoCorrectedFormulationConcentrationInUnit;
        private string autoCorrectedDeltaFormulationConcentrationInUnit;

        public SolidRecipeView()
        {
            InitializeComponent();

            // The handlers are attached after InitializeComponent, because that method creates the
            // view they hook into.
            gridViewSolidRecipe.CustomDrawCell += GridViewSolidRecipeCustomDrawCell;
            gridViewSolidRecipe.CustomSummaryCalculate += GridViewSolidRecipeCustomSummaryCalculate;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridControl GridControlSolidRecipe
        {
            get { return gridControlSolidRecipe; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridView GridViewSolidRecipe
        {
            get { return gridViewSolidRecipe; }
        }

        /// <summary>
        /// Footer total of the formulation column in user units (already formatted).
        /// </summary>
        public string FormulationConcentrationInUnit
        {
            get { return formulationConcentrationInUnit; }
            set { formulationConcentrationInUnit = value; RefreshTotals(); }
        }

        /// <summary>
        /// Footer total of the delta formulation column in user units (already formatted).
        /// </summary>
        public string DeltaFormulationConcentrationInUnit
        {
            get { return deltaFormulationConcentrationInUnit; }
            set { deltaFormulationConcentrationInUnit = value; RefreshTotals(); }
        }

        /// <summary>
        /// Footer total of the auto-corrected formulation column in user units (already formatted).
        /// </summary>
        public string AutoCorrectedFormulationConcentrationInUnit
        {
            get { return autoCorrectedFormulationConcentrationInUnit; }
            set { autoCorrectedFormulationConcentrationInUnit = value; RefreshTotals(); }
        }

        /// <summary>
        /// Footer total of the auto-corrected delta formulation column in user units (already
        /// formatted).
        /// </summary>
        public string AutoCorrectedDeltaFormulationConcentrationInUnit
        {
            get { return autoCorrectedDeltaFormulationConcentrationInUnit; }
            set { autoCorrectedDeltaFormulationConcentrationInUnit = value; RefreshTotals(); }
        }

        private void RefreshTotals()
        {
            // Skips the refresh while the view is not tied to a grid control. The text is still
            // stored and is used on the next summary pass.
            if (gridViewSolidRecipe != null && gridViewSolidRecipe.GridControl != null)
            {
                gridViewSolidRecipe.UpdateTotalSummary();
            }
        }

        private void GridViewSolidRecipeCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == gridColumnColorPreview)
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }

        /// <summary>
        /// The unit columns hold formatted text, so their totals are the texts the owner set. A
        /// summary another handler already answered is left alone.
        /// </summary>
        private void GridViewSolidRecipeCustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            // Only the finalize pass sets a total. The earlier passes add nothing, because these
            // totals are not computed from the rows.
            if (e.SummaryProcess != CustomSummaryProcess.Finalize || e.TotalValueReady)
            {
                return;
            }

            var item = e.Item as GridSummaryItem;
            if (item == null)
            {
                return;
            }

            string fieldName = item.FieldName;
            // A column is matched either by its own summary item or by its field name, so any
            // summary on the same field gets the same total.
            if (item == gridColumnFormulationInUnit.SummaryItem ||
                fieldName == gridColumnFormulationInUnit.FieldName)
            {
                e.TotalValue = formulationConcentrationInUnit;
                e.TotalValueReady = true;
            }
            else if (item == gridColumnDeltaFormulationInUnit.SummaryItem ||
                     fieldName == gridColumnDeltaFormulationInUnit.FieldName)
            {
                e.TotalValue = deltaFormulationConcentrationInUnit;
                e.TotalValueReady = true;
            }
            else if (fieldName == AutoCorrectedPrefix + gridColumnFormulationInUnit.FieldName)
            {
                e.TotalValue = autoCorrectedFormulationConcentrationInUnit;
                e.TotalValueReady = true;
            }
            else if (fieldName == AutoCorrectedPrefix + gridColumnDeltaFormulationInUnit.FieldName)
            {
                e.TotalValue = autoCorrectedDeltaFormulationConcentrationInUnit;
                e.TotalValueReady = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container's components before the base disposal runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static void InitColumn(GridColumn column, string name, string fieldName, string caption, int visibleIndex)
        {
            column.Name = name;
            column.FieldName = fieldName;
            column.Caption = caption;
            column.OptionsColumn.AllowEdit = false;
            column.OptionsColumn.AllowFocus = false;
            // A negative visible index hides the column, so the same call sets up both shown and
            // hidden columns.
            column.Visible = visibleIndex >= 0;
            column.VisibleIndex = visibleIndex;
        }

        private static void InitAmountColumn(GridColumn column, string name, string fieldName, string caption, int visibleIndex)
        {
            InitColumn(column, name, fieldName, caption, visibleIndex);
            column.DisplayFormat.FormatType = FormatType.Numeric;
            column.DisplayFormat.FormatString = "n2";
            // Amount columns get a footer that sums their own field, shown with two decimals.
            column.SummaryItem.SummaryType = SummaryItemType.Sum;
            column.SummaryItem.FieldName = fieldName;
            column.SummaryItem.DisplayFormat = "{0:f2}";
        }

        /// <summary>
        /// Creates the grid, view, columns and check editor between BeginInit and EndInit so their
        /// settings apply together. The unit columns switch to custom summaries whose field names
        /// are the ones the summary handler compares against.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.gridControlSolidRecipe = new GridControl();
            this.gridViewSolidRecipe = new GridView();
            this.gridColumnColorPreview = new GridColumn();
            this.gridColumnIngredient = new GridColumn();
            this.gridColumnConcentration = new GridColumn();
            this.gridColumnFormulationConcentration = new GridColumn();
            this.gridColumnFormulationInUnit = new GridColumn();
            this.gridColumnFormulationConcentration_1 = new GridColumn();
            this.gridColumnDeltaFormulationInUnit = new GridColumn();
            this.gridColumnHeavyInkAmount = new GridColumn();
            this.gridColumnPasteInkAmount = new GridColumn();
            this.gridColumnPRInkAmount = new GridColumn();
            this.gridColumnPrefilled = new GridColumn();
            this.gridColumnPrefilledPercentage = new GridColumn();
            this.gridColumnTotalIngredientAmount = new GridColumn();
            this.gridColumnTotalPercentage = new GridColumn();
            this.gridColumnDispenseYesNo = new GridColumn();
            this.repositoryItemCheckEditDispenseYesNo = new RepositoryItemCheckEdit();
            ((ISupportInitialize)(this.gridControlSolidRecipe)).BeginInit();
            ((ISupportInitialize)(this.gridViewSolidRecipe)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemCheckEditDispenseYesNo)).BeginInit();
            this.SuspendLayout();
            //
            // gridControlSolidRecipe
            //
            this.gridControlSolidRecipe.Dock = DockStyle.Fill;
            this.gridControlSolidRecipe.Location = new System.Drawing.Point(0, 0);
            this.gridControlSolidRecipe.MainView = this.gridViewSolidRecipe;
            this.gridControlSolidRecipe.Name = "gridControlSolidRecipe";
            this.gridControlSolidRecipe.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryItemCheckEditDispenseYesNo});
            this.gridControlSolidRecipe.Size = new System.Drawing.Size(400, 200);
            this.gridControlSolidRecipe.TabIndex = 0;
            this.gridControlSolidRecipe.ViewCollection.AddRange(new BaseView[] {
                this.gridViewSolidRecipe});
            //
            // gridViewSolidRecipe
            //
            this.gridViewSolidRecipe.Columns.AddRange(new GridColumn[] {
                this.gridColumnColorPreview,
                this.gridColumnIngredient,
                this.gridColumnConcentration,
                this.gridColumnFormulationConcentration,
                this.gridColumnFormulationInUnit,
                this.gridColumnFormulationConcentration_1,
                this.gridColumnDeltaFormulationInUnit,
                this.gridColumnHeavyInkAmount,
                this.gridColumnPasteInkAmount,
                this.gridColumnPRInkAmount,
                this.gridColumnPrefilled,
                this.gridColumnPrefilledPercentage,
                this.gridColumnTotalIngredientAmount,
                this.gridColumnTotalPercentage,
                this.gridColumnDispenseYesNo});
            this.gridViewSolidRecipe.GridControl = this.gridControlSolidRecipe;
            this.gridViewSolidRecipe.Name = "gridViewSolidRecipe";
            this.gridViewSolidRecipe.OptionsBehavior.Editable = false;
            this.gridViewSolidRecipe.OptionsView.ShowFooter = true;
            this.gridViewSolidRecipe.OptionsView.ShowGroupPanel = false;
            this.gridViewSolidRecipe.OptionsView.ShowIndicator = false;
            //
            // columns: the recipe table's fields; the owner shows the ones it needs
            //
            InitColumn(this.gridColumnColorPreview, "gridColumnColorPreview", "ColorPreview", "", 0);
            this.gridColumnColorPreview.Width = 30;
            this.gridColumnColorPreview.OptionsColumn.AllowSize = false;
            this.gridColumnColorPreview.OptionsColumn.ShowCaption = false;
            InitColumn(this.gridColumnIngredient, "gridColumnIngredient", "IngredientName", "Ingredient", 1);
            InitAmountColumn(this.gridColumnConcentration, "gridColumnConcentration", "Concentration", "Concentration [%]", 2);
            InitAmountColumn(this.gridColumnFormulationConcentration, "gridColumnFormulationConcentration", "FormulationConcentration", "Formulation", 3);
            InitColumn(this.gridColumnFormulationInUnit, "gridColumnFormulationInUnit", "Units", "Units", -1);
            this.gridColumnFormulationInUnit.SummaryItem.SummaryType = SummaryItemType.Custom;
            this.gridColumnFormulationInUnit.SummaryItem.FieldName = "Units";
            InitAmountColumn(this.gridColumnFormulationConcentration_1, "gridColumnFormulationConcentration_1", "FormulationConcentration_1", "\u0394 Formulation", -1);
            InitColumn(this.gridColumnDeltaFormulationInUnit, "gridColumnDeltaFormulationInUnit", "DeltaUnits", "\u0394 Units", -1);
            this.gridColumnDeltaFormulationInUnit.SummaryItem.SummaryType = SummaryItemType.Custom;
            this.gridColumnDeltaFormulationInUnit.SummaryItem.FieldName = "DeltaUnits";
            InitAmountColumn(this.gridColumnHeavyInkAmount, "gridColumnHeavyInkAmount", "HeavyInkAmount", "Heavy ink", -1);
            InitAmountColumn(this.gridColumnPasteInkAmount, "gridColumnPasteInkAmount", "PasteInkAmount", "Paste ink", -1);
            InitAmountColumn(this.gridColumnPRInkAmount, "gridColumnPRInkAmount", "PRInkAmount", "Print ready ink", -1);
            InitAmountColumn(this.gridColumnPrefilled, "gridColumnPrefilled", "PrefilledAmount", "Prefilled", -1);
            InitAmountColumn(this.gridColumnPrefilledPercentage, "gridColumnPrefilledPercentage", "PrefilledPercentage", "Prefilled [%]", -1);
            InitAmountColumn(this.gridColumnTotalIngredientAmount, "gridColumnTotalIngredientAmount", "FormulationConcentration_1", "Total", -1);
            InitAmountColumn(this.gridColumnTotalPercentage, "gridColumnTotalPercentage", "TotalPercentage", "Total [%]", -1);
            InitColumn(this.gridColumnDispenseYesNo, "gridColumnDispenseYesNo", "DispenseYesNo", "Dispense", -1);
            this.gridColumnDispenseYesNo.ColumnEdit = this.repositoryItemCheckEditDispenseYesNo;
            // The dispense tick is the one cell an editable owner lets the user change.
            this.gridColumnDispenseYesNo.OptionsColumn.AllowEdit = true;
            this.gridColumnDispenseYesNo.OptionsColumn.AllowFocus = true;
            //
            // repositoryItemCheckEditDispenseYesNo
            //
            this.repositoryItemCheckEditDispenseYesNo.AutoHeight = false;
            this.repositoryItemCheckEditDispenseYesNo.Name = "repositoryItemCheckEditDispenseYesNo";
            //
            // SolidRecipeView
            //
            this.Controls.Add(this.gridControlSolidRecipe);
            this.Name = "SolidRecipeView";
            this.Size = new System.Drawing.Size(400, 200);
            ((ISupportInitialize)(this.gridControlSolidRecipe)).EndInit();
            ((ISupportInitialize)(this.gridViewSolidRecipe)).EndInit();
            ((ISupportInitialize)(this.repositoryItemCheckEditDispenseYesNo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
