/*
 * Shows a list of ingredients in a DevExpress grid with a colour swatch, a name and a tick column,
 * and lets the user toggle the ticks. Rows are MyIngredient wrappers kept in a BindingList. OnLoad
 * binds that list as the data source, and AddData and ClearData change it. A row's tick is not
 * stored in the row: Selected reads and writes the IngredientSelectionModel assigned through
 * SelectedIngredients. The grid refreshes whenever that model raises OnValueChanged, so several
 * grids sharing one model stay in step.
 */
#region

using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Notification;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using C5.Windows.Utils;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;

#endregion

namespace Selratia.Controls.UI
{
    public partial class IngredientGrid : XtraUserControl
    {
        /// <summary>
        /// These field names are also the MyIngredient property names the columns bind to, so
        /// renaming a constant or a property without the other breaks that column.
        /// </summary>
        public const string COLUMN_SELECTED = "Selected";
        public const string COLUMN_COLOR_PREVIEW = "ColorPreview";
        public const string COLUMN_INGREDIENT_NAME = "IngredientName";

        public IngredientGrid()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Columns and handlers are set up when the control loads, not in the constructor. Rows
            // added earlier through AddData are already in the list and appear once the list is
            // bound below.
            gridView1.CustomDrawCell += gridView1_CustomDrawCell;

            // Visible positions come out as 0 for the swatch, 1 for the name and 2 for the tick,
            // because index is not incremented after its last use.
            int index = 0;
            IngredientGridColumn colColorPreview = new IngredientGridColumn();
            colColorPreview.Init(COLUMN_COLOR_PREVIEW, index++, "", UnboundColumnType.String);
            colColorPreview.Width = 30;
            colColorPreview.OptionsColumn.AllowSize = false;
            colColorPreview.OptionsColumn.ShowCaption = false;
            gridView1.Columns.Add(colColorPreview);

            IngredientGridColumn colIngredientName = new IngredientGridColumn();
            colIngredientName.Init(COLUMN_INGREDIENT_NAME, index++, Literals.Instance.GetLiteral("NAME"), UnboundColumnType.String);
            gridView1.Columns.Add(colIngredientName);

            IngredientGridColumn colSelected = new IngredientGridColumn();
            colSelected.Init(COLUMN_SELECTED, index, "", UnboundColumnType.Boolean);
            colSelected.Width = 30;
            colSelected.OptionsColumn.AllowSize = false;
            // Init has already set AllowEdit to false, so the checkbox cannot be edited in place.
            // Ticks change only through gridView1_MouseDown.
            colSelected.OptionsColumn.ReadOnly = false;
            gridView1.Columns.Add(colSelected);

            gridView1.MouseDown += gridView1_MouseDown;
            gridView1.ColumnWidthChanged += gridView1_ColumnWidthChanged;

            // The BindingList is bound once here; later Add and Clear calls on it show in the grid
            // without rebinding.
            ingredientGridControl.DataSource = ingredientList;

            // Sorting by value orders rows alphabetically by IngredientName, whatever order
            // AddData appended them in.
            colIngredientName.SortMode = ColumnSortMode.Value;
            colIngredientName.SortOrder = ColumnSortOrder.Ascending;
        }

        /// <summary>
        /// Caps the swatch and tick columns at 50 pixels whenever their width changes; for example,
        /// a width of 80 is set back to 50. Other columns are left alone.
        /// </summary>
        private static void gridView1_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            if (e.Column.FieldName == COLUMN_COLOR_PREVIEW
                || e.Column.FieldName == COLUMN_SELECTED)
            {
                if (e.Column.Width > 50)
                {
                    e.Column.Width = 50;
                }
            }
        }

        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            // Toggling happens on mouse-down anywhere in the tick column instead of through the
            // cell editor, which Init disabled.
            GridHitInfo hitInfo = gridView1.CalcHitInfo(new Point(e.X, e.Y));

            if (hitInfo.Column != null && hitInfo.Column.FieldName == COLUMN_SELECTED)
            {
                // RowHandle is a view position that changes with sorting, so it is mapped to the
                // index in ingredientList. The bounds check skips hits that map to no list row.
                int dataSourceRowIndex = gridView1.GetDataSourceRowIndex(hitInfo.RowHandle);
                if (dataSourceRowIndex >= 0 && dataSourceRowIndex < ingredientList.Count)
                {
                    // This writes only to the shared model; the visible tick updates when the
                    // model raises OnValueChanged and selectedIngredients_OnValueChanged refreshes
                    // the grid.
                    ingredientList[dataSourceRowIndex].Selected = !ingredientList[dataSourceRowIndex].Selected;
                }
            }
        }

        private static void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == COLUMN_COLOR_PREVIEW)
            {
                // The helper paints the cell from the row's ColorPreview string; setting Handled
                // stops the grid from also drawing that string as text.
                DevExpressHelperWin.DrawColorPreview(e);
                e.Handled = true;
            }
        }

        public void ClearData()
        {
            // Removes rows only; the assigned selection model keeps its ticks.
            ingredientList.Clear();
        }


        public class IngredientGridColumn : GridColumn
        {
            /// <summary>
            /// Every column made here starts out non-editable and unfocusable, and its tooltip
            /// matches its caption; OnLoad then overrides width and sizing options per column.
            /// </summary>
            public void Init(string fieldName, int index, string caption, UnboundColumnType type)
            {
                Caption = caption;
                FieldName = fieldName;
                Name = fieldName;
                Visible = true;
                VisibleIndex = index;
                ToolTip = caption;
                OptionsColumn.AllowEdit = false;
                OptionsColumn.AllowFocus = false;
                OptionsColumn.AllowIncrementalSearch = false;
                UnboundType = type;
            }
        }

        /// <summary>
        /// Row wrapper that exposes one ingredient through the three properties the columns bind
        /// to. It keeps its grid so that Selected uses the grid's current model, even one assigned
        /// or replaced after the row was added; with no model the tick reads false and writes are
        /// dropped.
        /// </summary>
        public class MyIngredient
        {
            private readonly IngredientGrid outer;
            private readonly IIngredient ingredient;

            public MyIngredient(IngredientGrid outer, IIngredient ingredient)
            {
                this.outer = outer;
                this.ingredient = ingredient;
            }


            public bool Selected
            {
                get
                {
                    if (outer.selectedIngredients == null)
                    {
                        return false;
                    }
                    return outer.selectedIngredients.IsSelected(ingredient.OID);
                }

                set
                {
                    if (outer.selectedIngredients == null)
                    {
                        return;
                    }
                    // The model is keyed by the ingredient's OID, so the same ingredient shown in
                    // another grid sharing the model carries the same tick.
                    outer.selectedIngredients.SetSelected(ingredient.OID, value);
                }
            }

            public string IngredientName
            {
                get { return ingredient.DisplayName; }
            }

            public string ColorPreview
            {
                get { return ingredient.IngredientRow.DisplayColorOverWhiteBlack; }
            }
        }

        private IngredientSelectionModel selectedIngredients;

        /// <summary>
        /// Appends and never clears: an ingredient of the given type and color is listed if it is
        /// approved or if its OID is already in currentSelectedIngredients, so an unapproved
        /// ingredient chosen earlier stays visible. currentSelectedIngredients must not be null,
        /// and calling twice without ClearData lists the same ingredients twice. It only filters
        /// here; ticks come from SelectedIngredients.
        /// </summary>
        public void AddData(IColorantSet colorantSet, IngredientSelectionModel currentSelectedIngredients, IngredientType type, IngredientColor color)
        {
            IEnumerator<IIngredient> ingredients = colorantSet.GetIngredientEnum(type, color);
            while (ingredients.MoveNext())
            {
                IIngredient ingredient = ingredients.Current;
                if (ingredient.IsApproved || currentSelectedIngredients.SelectedIngredients.Contains(ingredient.OID))
                {
                    ingredientList.Add(new MyIngredient(this, ingredient));
                }
            }
        }

        [Category("IngredientGrid")]
        [DefaultValue(null)]
        [Browsable(false)]
        public IngredientSelectionModel SelectedIngredients
        {
            get { return selectedIngredients; }
            set
            {
                // Unsubscribing from the old model before subscribing to the new one keeps exactly
                // one handler attached, even when the same model is assigned again. Null is
                // allowed and leaves the grid detached.
                if (selectedIngredients != null)
                {
                    selectedIngredients.OnValueChanged -= selectedIngredients_OnValueChanged;
                }

                selectedIngredients = value;

                if (selectedIngredients != null)
                {
                    selectedIngredients.OnValueChanged += selectedIngredients_OnValueChanged;
                }
            }
        }

        private readonly BindingList<MyIngredient> ingredientList = new BindingList<MyIngredient>();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            // Detaches from the model so that a model shared with other grids no longer calls into
            // this disposed grid.
            if (selectedIngredients != null)
            {
                selectedIngredients.OnValueChanged -= selectedIngredients_OnValueChanged;
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Any change in the model, made from this grid or from another one, makes every row
        /// re-read Selected.
        /// </summary>
        private void selectedIngredients_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            ingredientGridControl.RefreshDataSource();
        }

        /// <summary>
        /// Commits a cell edit still open in the focused view to its row; does nothing when no view
        /// has focus.
        /// </summary>
        internal void FinishPendingEditor()
        {
            if (ingredientGridControl.FocusedView != null)
            {
                ingredientGridControl.FocusedView.CloseEditor();
                ingredientGridControl.FocusedView.UpdateCurrentRow();
            }
        }
    }
}
