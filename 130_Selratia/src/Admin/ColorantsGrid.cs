/*
 * Lists a colorant set's colorants by extending the shared ingredients grid. It adds colour-group
 * and colour-index columns, sets the ingredient type to Colorant, and sorts rows by colour group
 * ascending. Colour-group cells are drawn by hand to show a display string in place of the raw
 * enum value.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.XtraGrid;

namespace Selratia.Admin
{
    /// <summary>
    /// User control that displays the colorant list of a colorant set
    /// </summary>
    public class ColorantsGrid : IngredientsGrid
    {
        private System.ComponentModel.IContainer components;
        private ColibriGridColumn colColorGroup;
        private ColibriGridColumn colColorIndex;

        /// <summary>
        /// Constructor
        /// </summary>
        public ColorantsGrid() : base()
        {
            InitializeComponent();
        }

        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Applies only to the colour-group column, matched by instance, and does nothing in
            // the designer.
            if (!DesignMode && (ReferenceEquals(e.Column, colColorGroup)))
            {
                // A null or DBNull cell shows empty text; any other value is cast to ColorGroup
                // and mapped to its display string.
                string sText = (e.CellValue == null || e.CellValue == DBNull.Value) ? ""
                    : ColorGroupTypeSafe.FromEnum((ColorGroup)e.CellValue).DisplayString;
                SolidBrush solidBrush = new(Color.Black);
                // Draws black 8-point Arial inside the cell bounds, whatever appearance the grid
                // sets.
                e.Graphics.DrawString(sText, new Font("Arial", 8f), solidBrush, e.Bounds);
                // Marks the cell as handled so the grid does not draw its default text over it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorantsGrid));
            this.colColorGroup = new Selratia.XtraGrid.ColibriGridColumn();
            this.colColorIndex = new Selratia.XtraGrid.ColibriGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).AccessibleDescription = resources.GetString("grid.EmbeddedNavigator.AccessibleDescription");
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).AccessibleName = resources.GetString("grid.EmbeddedNavigator.AccessibleName");
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grid.EmbeddedNavigator.Anchor")));
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grid.EmbeddedNavigator.BackgroundImage")));
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grid.EmbeddedNavigator.Dock")));
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).Enabled = ((bool)(resources.GetObject("grid.EmbeddedNavigator.Enabled")));
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid.EmbeddedNavigator.ImeMode")));
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).Name = "";
            ((System.Windows.Forms.Control)(this.grid.EmbeddedNavigator)).Text = resources.GetString("grid.EmbeddedNavigator.Text");
            ((System.Windows.Forms.Control)(this.grid)).Size = ((System.Drawing.Size)(resources.GetObject("grid.Size")));
            this.gridView.Columns.AddRange(
                [
                    this.colColorGroup,
            this.colColorIndex]);
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.ShowDetailButtons = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.colName.SummaryItem.DisplayFormat = resources.GetString("colName.SummaryItem.DisplayFormat");
            this.colName.SummaryItem.FieldName = resources.GetString("colName.SummaryItem.FieldName");
            this.colName.VisibleIndex = 2;
            this.colName.Width = 100;
            this.colEdit.SummaryItem.DisplayFormat = resources.GetString("colEdit.SummaryItem.DisplayFormat");
            this.colEdit.SummaryItem.FieldName = resources.GetString("colEdit.SummaryItem.FieldName");
            this.colEdit.VisibleIndex = 10;
            this.colEditSamples.SummaryItem.DisplayFormat = resources.GetString("colEditSamples.SummaryItem.DisplayFormat");
            this.colEditSamples.SummaryItem.FieldName = resources.GetString("colEditSamples.SummaryItem.FieldName");
            this.colEditSamples.VisibleIndex = 11;
            this.colTradeName.SummaryItem.DisplayFormat = resources.GetString("colTradeName.SummaryItem.DisplayFormat");
            this.colTradeName.SummaryItem.FieldName = resources.GetString("colTradeName.SummaryItem.FieldName");
            this.colTradeName.VisibleIndex = 3;
            this.colTradeName.Width = 97;
            this.colTradeNameAlias.SummaryItem.DisplayFormat = resources.GetString("colTradeNameAlias.SummaryItem.DisplayFormat");
            this.colTradeNameAlias.SummaryItem.FieldName = resources.GetString("colTradeNameAlias.SummaryItem.FieldName");
            this.colTradeNameAlias.VisibleIndex = 5;
            this.colTradeNameAlias.Width = 91;
            this.colSupplierAlias.SummaryItem.DisplayFormat = resources.GetString("colSupplierAlias.SummaryItem.DisplayFormat");
            this.colSupplierAlias.SummaryItem.FieldName = resources.GetString("colSupplierAlias.SummaryItem.FieldName");
            this.colSupplierAlias.VisibleIndex = 7;
            this.colSupplierAlias.Width = 98;
            this.colApprovedForDALTELIX.SummaryItem.DisplayFormat = resources.GetString("colApprovedForDALTELIX.SummaryItem.DisplayFormat");
            this.colApprovedForDALTELIX.SummaryItem.FieldName = resources.GetString("colApprovedForDALTELIX.SummaryItem.FieldName");
            this.colApprovedForDALTELIX.VisibleIndex = 9;
            this.colRecommended.SummaryItem.DisplayFormat = resources.GetString("colRecommended.SummaryItem.DisplayFormat");
            this.colRecommended.SummaryItem.FieldName = resources.GetString("colRecommended.SummaryItem.FieldName");
            this.colRecommended.VisibleIndex = 8;
            this.colSupplier.SummaryItem.DisplayFormat = resources.GetString("colSupplier.SummaryItem.DisplayFormat");
            this.colSupplier.SummaryItem.FieldName = resources.GetString("colSupplier.SummaryItem.FieldName");
            this.colSupplier.VisibleIndex = 6;
            this.colSupplier.Width = 91;
            this.colOverWhiteBlackColor.SummaryItem.DisplayFormat = resources.GetString("colOverWhiteBlackColor.SummaryItem.DisplayFormat");
            this.colOverWhiteBlackColor.SummaryItem.FieldName = resources.GetString("colOverWhiteBlackColor.SummaryItem.FieldName");
            this.colColorGroup.Caption = resources.GetString("colColorGroup.Caption");
            this.colColorGroup.FieldName = resources.GetString("colColorGroup.FieldName");
            this.colColorGroup.Fixed = ((DevExpress.XtraGrid.Columns.FixedStyle)(resources.GetObject("colColorGroup.Fixed")));
            this.colColorGroup.ImageAlignment = ((System.Drawing.StringAlignment)(resources.GetObject("colColorGroup.ImageAlignment")));
            this.colColorGroup.ImageIndex = ((int)(resources.GetObject("colColorGroup.ImageIndex")));
            this.colColorGroup.MinWidth = 60;
            this.colColorGroup.Name = "colColorGroup";
            this.colColorGroup.OptionsFilter.AllowFilter = true;
            this.colColorGroup.OptionsColumn.AllowMove = true;
            this.colColorGroup.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.colColorGroup.OptionsColumn.AllowSize = true;
            this.colColorGroup.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colColorGroup.OptionsColumn.FixedWidth = true;
            this.colColorGroup.OptionsColumn.AllowFocus = true;
            this.colColorGroup.OptionsColumn.ShowInCustomizationForm = true;
            this.colColorGroup.OptionsColumn.AllowEdit = false;
            this.colColorGroup.SortIndex = 0;
            this.colColorGroup.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            this.colColorGroup.VisibleIndex = 1;
            this.colColorGroup.Width = 60;
            this.colColorIndex.Caption = resources.GetString("colColorIndex.Caption");
            this.colColorIndex.FieldName = resources.GetString("colColorIndex.FieldName");
            this.colColorIndex.Fixed = ((DevExpress.XtraGrid.Columns.FixedStyle)(resources.GetObject("colColorIndex.Fixed")));
            this.colColorIndex.ImageAlignment = ((System.Drawing.StringAlignment)(resources.GetObject("colColorIndex.ImageAlignment")));
            this.colColorIndex.ImageIndex = ((int)(resources.GetObject("colColorIndex.ImageIndex")));
            this.colColorIndex.Name = "colColorIndex";
            this.colColorIndex.VisibleIndex = 4;
            this.colColorIndex.Width = 80;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType.Colorant;
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
        }
        #endregion
    }
}
