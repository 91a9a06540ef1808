/*
 * A WinForms user control that lists the ingredients of the current colorant set in a DevExpress
 * grid, filtered by ingredient type and color so that one instance shows binders, colored
 * colorants, or white and black colorants. Setting ColorantSet, or a "ColorantSet" change in the
 * task controller's shared state, rebuilds a filtered, sorted view over the set's Ingredient
 * table. Row buttons store the binding's current row in TaskController.SelectedIngredient before
 * the controller moves to the edit or calibration-sample task. Check boxes change the default and
 * approval flags on the underlying typed row. Initialize must run for the state subscription to
 * exist, and Dispose removes it.
 */
using C5.Windows.Utils;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.Progress;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using State = Microsoft.ApplicationBlocks.UIProcess.State;

namespace Selratia.Admin
{
    public class IngredientsGrid : BaseControl
    {
        /// <summary>
        /// Shared localization source, read in grid_Load to caption the buttons and columns.
        /// </summary>
        private static readonly Literals literals = Literals.Instance;
        /// <summary>
        /// Set whose Ingredient table feeds the grid; when it is null, RefreshData clears the data
        /// source.
        /// </summary>
        private ColorantSetBO colorantSetBO;
        /// <summary>
        /// Together with ingredientColor this decides which rows RefreshData's filter keeps; the
        /// defaults select binders of any color.
        /// </summary>
        private IngredientType ingredientType = IngredientType.Binder;
        private IngredientColor ingredientColor = IngredientColor.All;

        public IngredientsGrid()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetBO ColorantSet
        {
            get
            {
                return colorantSetBO;
            }
            set
            {
                // A non-null set rebuilds the view at once, while a null set is only stored and
                // the grid keeps its current source until RefreshData runs.
                colorantSetBO = value;

                if (colorantSetBO != null)
                {
                    RefreshData();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IngredientType IngredientType
        {
            get
            {
                return ingredientType;
            }
            set
            {
                // Changing the type does not refresh the grid, so set it before ColorantSet or
                // call RefreshData afterwards; grid_Load also reads it to decide the Recommended
                // column's visibility.
                ingredientType = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IngredientColor IngredientColor
        {
            get
            {
                return ingredientColor;
            }
            set
            {
                ingredientColor = value;
            }
        }
       
        /// <summary>
        /// Outcome of the last FinalizeEditing triggered by focus loss; stays true until the grid
        /// first loses focus on an attached data row.
        /// </summary>
        public bool IsValid = true;

        public override void Initialize(TaskArgumentsHolder args, ViewSettings settings)
        {
            // Lets a change of colorant set or spectrum condition made elsewhere update this grid;
            // Dispose detaches the same handler.
            TaskController.State.StateChanged += new State.StateChangedEventHandler(State_StateChanged);
        }

        private void grid_Load(object sender, EventArgs e)
        {
            // The Recommended column stays visible only for binders or white/black ingredients;
            // for example Colorant with color All hides it.
            if (IngredientType != IngredientType.Binder && IngredientColor != IngredientColor.WhiteBlack)
            {
                colRecommended.Visible = false;
            }

            // Edition of administrative data
            repositoryItemButtonEdit1.Buttons[0].Caption = literals.GetLiteral("EDIT");

            repositoryItemButtonEdit2.Buttons[0].Caption = literals.GetLiteral("EDIT_SAMPLES");

            colName.Caption              = literals.GetLiteral("INGREDIENTGRID_NAME");
            colTradeName.Caption         = literals.GetLiteral("INGREDIENTGRID_TRADE_NAME");
            colTradeNameAlias.Caption    = literals.GetLiteral("INGREDIENTGRID_TRADE_NAME_ALIAS");
            colSupplier.Caption          = literals.GetLiteral("INGREDIENTGRID_SUPPLIER");
            colSupplierAlias.Caption     = literals.GetLiteral("INGREDIENTGRID_SUPPLIER_ALIAS");
            colRecommended.Caption       = literals.GetLiteral("INGREDIENTGRID_RECOMMENDED");
            colApprovedForDALTELIX.Caption    = literals.GetLiteral("INGREDIENTGRID_APPROVED_FOR_DALTELIX");

            // The supplier and alias columns are bound but hidden whatever the configuration.
            colSupplier.Visible         = false;
            colSupplierAlias.Visible    = false;
            colTradeNameAlias.Visible   = false;
        }

        /// <summary>
        /// Binds a new GridDataView over the set's Ingredient table, using a row filter built from
        /// the type and color settings and a sort by color group and then name, and then refits the
        /// column widths.
        /// </summary>
        public void RefreshData()
        {
            if (colorantSetBO == null)
            {
                grid.DataSource = null;
                return;
            }

            //To image New model
            colorantSetBO.AddAndSetModelColumn();

            // source
            GridDataView src = new GridDataView();
            src.Table = this.ColorantSet?.Ingredient;

            // Colorants with any color setting other than WhiteBlack exclude both the black and
            // the white color groups, comparing against the enums' integer values.
            if ( ingredientType == IngredientType.Colorant && IngredientColor != IngredientColor.WhiteBlack)
            {
                src.InternalRowFilter = "IngredientType=" + ((int)ingredientType) + " AND ColorGroup<>" + ((int)ColorGroup.Black) + " AND ColorGroup<>" + ((int)ColorGroup.White);
            }
            else if(ingredientType == IngredientType.Colorant && IngredientColor == IngredientColor.WhiteBlack)
            {
                // Keeps only black or white colorants; the OR is parenthesized so that the type
                // condition applies to both groups.
                src.InternalRowFilter = "IngredientType=" + ((int)IngredientType.Colorant) + 
                    " AND (ColorGroup=" + ((int)ColorGroup.Black) + 
                        " OR ColorGroup=" 
                        + ((int)ColorGroup.White) + ")";
            }
            else
            {
                // Binders and all other types are filtered on type alone, so the color setting has
                // no effect on them.
                src.InternalRowFilter = "IngredientType=" + ((int)ingredientType);
            }


            src.Sort = "ColorGroup, Name";

            grid.DataSource = src;

            // Refits the columns to the newly bound contents.
            BestFitColumns();
        }

        public void BestFitColumns()
        {
            gridView.BestFitColumns();
        }

        /// <summary>
        /// When the set changes, the assignment is followed by RefreshData, which also clears the
        /// grid when the new set is null, a case the setter alone leaves untouched. A
        /// spectrum-condition change only repaints rows, so drawn values update without rebinding.
        /// </summary>
        private void State_StateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.Key == "ColorantSet" && ColorantSet != TaskController.ColorantSet)
            {
                ColorantSet = TaskController.ColorantSet;
                RefreshData();
            }
            else if (e.Key == "SelectedSpectrumCondition" && TaskController.SelectedSpectrumCondition != null)
            {
                gridView.InvalidateRows();
            }
        }

        /// <summary>
        /// Commits pending cell edits first and abandons the navigation if the row fails
        /// validation, then passes the binding's current row to the controller before switching to
        /// the edit task.
        /// </summary>
        private void OnColumnEdit(object sender, EventArgs e)
        {
            if (!FinalizeEditing())
                return;

            CurrencyManager cm = (CurrencyManager)BindingContext[grid.DataSource, ""];
            TaskController.SelectedIngredient = cm.Current as DataRowView;

            Cursor = Cursors.WaitCursor;
            TaskController.ToEditIngredient();
            Cursor = Cursors.Default;
        }

        private void OnColumnEditSamples(object sender, EventArgs e)
        {
            if (!FinalizeEditing())
                return;

            // Calibration samples cannot be edited until the set has a default binder; the user is
            // warned and nothing else happens.
            if (!TaskController.ColorantSet.CheckDefaultBinder())
            {
                MessageBoxHelper.Instance.Warning("NO_DEFAULT_BINDER_SPECIFIED");
                return;
            }

            CurrencyManager cm = (CurrencyManager)BindingContext[grid.DataSource, ""];
            TaskController.SelectedIngredient = cm.Current as DataRowView;

            Cursor = Cursors.WaitCursor;
            TaskController.ToEditCalibrationSamples();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Binder, white and black rows each need a default, so a checked default among them cannot
        /// be cleared directly and the user is told to choose another one. All other clicks are
        /// handed to SetIngredientAsDefault.
        /// </summary>
        private void checkEditRecommended_Click(object sender, EventArgs e)
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[grid.DataSource, ""];
            ColorantSetDS.IngredientRow row = ((DataRowView)cm.Current).Row as ColorantSetDS.IngredientRow;

            if (row.IsBinder() || row.IsWhite() || row.IsBlack())
            {
                if (row.Recommended)
                {
                    MessageBoxHelper.Instance.InformationWithCaption("SET_ANOTHER_INGREDIENT_AS_DEFAULT", "CANNOT_UNSET_DEFAULT_INGREDIENT");
                    return;
                }
            }

            ColorantSetAdminController.SetIngredientAsDefault(row);
        }

        protected void checkEditApproved_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// For rows that are not binder, white or black, this toggles approval and clears
        /// Recommended. For those three kinds, a recommended row is forced back to approved, so the
        /// current default cannot lose its approval.
        /// </summary>
        private void checkEditApproved_CheckedChanged(object sender, EventArgs e)
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[grid.DataSource, ""];
            ColorantSetDS.IngredientRow row = ((DataRowView)cm.Current).Row as ColorantSetDS.IngredientRow;

            if (!row.IsBinder() && !row.IsWhite() && !row.IsBlack())
            {
                row.Recommended = false;
                row.ApprovedForDALTELIX = !row.ApprovedForDALTELIX;
                return;
            }

            if (row.Recommended)
            {
                row.ApprovedForDALTELIX = true;
            }
        }

        private void gridView_LostFocus(object sender, EventArgs e)
        {
            // Negative handles are skipped, as are rows detached from their table; only a real
            // attached row gets its edits committed.
            if (gridView.FocusedRowHandle >= 0)
            {
                DataRow dr = gridView.GetDataRow(gridView.FocusedRowHandle);

                if (dr != null && dr.RowState != DataRowState.Detached)
                {
                    IsValid = FinalizeEditing();
                }
            }
        }

        /// <summary>
        /// Closing the editor posts the in-cell value, and UpdateCurrentRow then commits the row,
        /// returning false when gridView_ValidateRow rejects it.
        /// </summary>
        public bool FinalizeEditing()
        {
            gridView.CloseEditor();
            return gridView.UpdateCurrentRow();
        }

        private void gridView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            // A row is valid only when its Name cell passes the required-value check.
            if (!CellValidation.RequiredRowCell(gridView, e.RowHandle, colName))
                e.Valid = false;
        }

        private void gridView_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
        {
            // NoAction stops the grid from showing its own error prompt when ValidateRow rejects a
            // row.
            e.ExceptionMode = ExceptionMode.NoAction;
        }

        /// <summary>
        /// Walks the data rows in order, focusing each one, and stops at the first whose Name fails
        /// the required check, leaving focus on it. An empty grid returns true.
        /// </summary>
        public bool ValidateGrid()
        {
            var result = true;

            // Validate all rows
            for (var i = 0; i < gridView.DataRowCount; i++)
            {
                gridView.FocusedRowHandle = i;

                if (!CellValidation.RequiredRowCell(gridView, i, colName))
                    result = false;

                if (!result)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Outside design mode, paints the over-white/black color cell itself: DBNull or an empty
        /// string gets a red cross corner to corner, and any other value gets a color preview.
        /// Handled suppresses the default text drawing.
        /// </summary>
        public void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (!DesignMode)
            {
                if (e.Column == colOverWhiteBlackColor)
                {
                    if (e.CellValue == DBNull.Value || e.CellValue.ToString().Length == 0)
                    {
                        e.Graphics.DrawLine(Pens.Red, new Point(e.Bounds.Left, e.Bounds.Bottom), new Point(e.Bounds.Right, e.Bounds.Top));
                        e.Graphics.DrawLine(Pens.Red, new Point(e.Bounds.Left, e.Bounds.Top), new Point(e.Bounds.Right, e.Bounds.Bottom));
                    }
                    else
                    {
                        DevExpressHelperWin.DrawColorPreview(e);
                    }

                    e.Handled = true;
                }
            }
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches from the shared state before disposal, so that later state changes no
            // longer call into this control; the null checks cover a control whose controller or
            // state was never set.
            if (TaskController != null && TaskController.State != null)
            {
                TaskController.State.StateChanged -= State_StateChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates the columns and repository editors, binds each column to an Ingredient field,
        /// applies resources and wires the event handlers between BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IngredientsGrid));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            grid = new Selratia.XtraGrid.SelratiaGridControl();
            gridView = new Selratia.XtraGrid.SelratiaGridView();
            colOverWhiteBlackColor = new Selratia.XtraGrid.ColibriGridColumn();
            colName = new Selratia.XtraGrid.ColibriGridColumn();
            colTradeName = new Selratia.XtraGrid.ColibriGridColumn();
            colTradeNameAlias = new Selratia.XtraGrid.ColibriGridColumn();
            colSupplier = new Selratia.XtraGrid.ColibriGridColumn();
            colSupplierAlias = new Selratia.XtraGrid.ColibriGridColumn();
            colProductCode = new Selratia.XtraGrid.ColibriGridColumn();
            colLotNumber = new Selratia.XtraGrid.ColibriGridColumn();
            colRecommended = new Selratia.XtraGrid.ColibriGridColumn();
            checkEditRecommended = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            colApprovedForDALTELIX = new Selratia.XtraGrid.ColibriGridColumn();
            checkEditApproved = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            colModel = new Selratia.XtraGrid.ColibriGridColumn();
            colEdit = new Selratia.XtraGrid.ColibriGridColumn();
            repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            colEditSamples = new Selratia.XtraGrid.ColibriGridColumn();
            repositoryItemButtonEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            colConc = new Selratia.XtraGrid.ColibriGridColumn();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditRecommended).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditApproved).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEdit2).BeginInit();
            SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(grid, "grid");
            grid.MainView = gridView;
            grid.Name = "grid";
            grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { checkEditRecommended, checkEditApproved, repositoryItemButtonEdit1, repositoryItemButtonEdit2});
            grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            // 
            // gridView
            // 
            gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colOverWhiteBlackColor, colName, colTradeName, colTradeNameAlias, colSupplier, colSupplierAlias, colProductCode, colLotNumber, colRecommended, colApprovedForDALTELIX, colModel, colEdit, colEditSamples, colConc});
            gridView.GridControl = grid;
            resources.ApplyResources(gridView, "gridView");
            gridView.Name = "gridView";
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsDetail.AllowZoomDetail = false;
            gridView.OptionsDetail.EnableMasterViewMode = false;
            gridView.OptionsMenu.EnableColumnMenu = false;
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsView.ShowDetailButtons = false;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.CustomDrawCell += gridView_CustomDrawCell;
            gridView.InvalidRowException += gridView_InvalidRowException;
            gridView.ValidateRow += gridView_ValidateRow;
            gridView.LostFocus += gridView_LostFocus;
            // 
            // colOverWhiteBlackColor
            // 
            colOverWhiteBlackColor.FieldName = "DisplayColorOverWhiteBlack";
            colOverWhiteBlackColor.MaxWidth = 60;
            colOverWhiteBlackColor.MinWidth = 60;
            colOverWhiteBlackColor.Name = "colOverWhiteBlackColor";
            colOverWhiteBlackColor.OptionsColumn.AllowEdit = false;
            colOverWhiteBlackColor.OptionsColumn.AllowFocus = false;
            colOverWhiteBlackColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colOverWhiteBlackColor.OptionsColumn.AllowMove = false;
            colOverWhiteBlackColor.OptionsColumn.AllowSize = false;
            colOverWhiteBlackColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colOverWhiteBlackColor.OptionsColumn.FixedWidth = true;
            colOverWhiteBlackColor.OptionsColumn.ReadOnly = true;
            colOverWhiteBlackColor.OptionsColumn.ShowInCustomizationForm = false;
            colOverWhiteBlackColor.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(colOverWhiteBlackColor, "colOverWhiteBlackColor");
            // 
            // colName
            // 
            resources.ApplyResources(colName, "colName");
            colName.FieldName = "Name";
            colName.Name = "colName";
            // 
            // colTradeName
            // 
            resources.ApplyResources(colTradeName, "colTradeName");
            colTradeName.FieldName = "TradeName";
            colTradeName.Name = "colTradeName";
            // 
            // colTradeNameAlias
            // 
            resources.ApplyResources(colTradeNameAlias, "colTradeNameAlias");
            colTradeNameAlias.FieldName = "Alias_Item";
            colTradeNameAlias.Name = "colTradeNameAlias";
            // 
            // colSupplier
            // 
            resources.ApplyResources(colSupplier, "colSupplier");
            colSupplier.FieldName = "Supplier_OID";
            colSupplier.Name = "colSupplier";
            // 
            // colSupplierAlias
            // 
            resources.ApplyResources(colSupplierAlias, "colSupplierAlias");
            colSupplierAlias.FieldName = "Alias_Supplier";
            colSupplierAlias.Name = "colSupplierAlias";
            colSupplierAlias.OptionsColumn.AllowEdit = false;
            // 
            // colProductCode
            // 
            resources.ApplyResources(colProductCode, "colProductCode");
            colProductCode.FieldName = "ProductCode";
            colProductCode.Name = "colProductCode";
            // 
            // colLotNumber
            // 
            resources.ApplyResources(colLotNumber, "colLotNumber");
            colLotNumber.FieldName = "LotNo";
            colLotNumber.Name = "colLotNumber";
            // 
            // colRecommended
            // 
            resources.ApplyResources(colRecommended, "colRecommended");
            colRecommended.ColumnEdit = checkEditRecommended;
            colRecommended.FieldName = "Recommended";
            colRecommended.MaxWidth = 50;
            colRecommended.MinWidth = 50;
            colRecommended.Name = "colRecommended";
            colRecommended.OptionsColumn.FixedWidth = true;
            // 
            // checkEditRecommended
            // 
            resources.ApplyResources(checkEditRecommended, "checkEditRecommended");
            checkEditRecommended.Name = "checkEditRecommended";
            checkEditRecommended.NullStyle = StyleIndeterminate.Unchecked;
            checkEditRecommended.Click += checkEditRecommended_Click;
            // 
            // colApprovedForDALTELIX
            // 
            resources.ApplyResources(colApprovedForDALTELIX, "colApprovedForDALTELIX");
            colApprovedForDALTELIX.ColumnEdit = checkEditApproved;
            colApprovedForDALTELIX.FieldName = "ApprovedForDALTELIX";
            colApprovedForDALTELIX.MaxWidth = 60;
            colApprovedForDALTELIX.MinWidth = 60;
            colApprovedForDALTELIX.Name = "colApprovedForDALTELIX";
            colApprovedForDALTELIX.OptionsColumn.FixedWidth = true;
            // 
            // checkEditApproved
            // 
            resources.ApplyResources(checkEditApproved, "checkEditApproved");
            checkEditApproved.Name = "checkEditApproved";
            checkEditApproved.NullStyle = StyleIndeterminate.Unchecked;
            checkEditApproved.CheckedChanged += checkEditApproved_CheckedChanged;
            checkEditApproved.Click += checkEditApproved_Click;
            // 
            // colModel
            // 
            resources.ApplyResources(colModel, "colModel");
            colModel.FieldName = "Model";
            colModel.MinWidth = 80;
            colModel.Name = "colModel";
            // 
            // colEdit
            // 
            colEdit.ColumnEdit = repositoryItemButtonEdit1;
            colEdit.MaxWidth = 100;
            colEdit.MinWidth = 70;
            colEdit.Name = "colEdit";
            colEdit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colEdit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colEdit.OptionsColumn.ShowInCustomizationForm = false;
            colEdit.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(colEdit, "colEdit");
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEdit1.Buttons"), resources.GetString("repositoryItemButtonEdit1.Buttons1"), (int)resources.GetObject("repositoryItemButtonEdit1.Buttons2"), (bool)resources.GetObject("repositoryItemButtonEdit1.Buttons3"), (bool)resources.GetObject("repositoryItemButtonEdit1.Buttons4"), (bool)resources.GetObject("repositoryItemButtonEdit1.Buttons5"), (DevExpress.XtraEditors.ImageLocation)resources.GetObject("repositoryItemButtonEdit1.Buttons6"), (System.Drawing.Image)resources.GetObject("repositoryItemButtonEdit1.Buttons7"), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject, resources.GetString("repositoryItemButtonEdit1.Buttons8"), resources.GetObject("repositoryItemButtonEdit1.Buttons9"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEdit1.Buttons10"), (bool)resources.GetObject("repositoryItemButtonEdit1.Buttons11")) });
            repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            repositoryItemButtonEdit1.Click += OnColumnEdit;
            // 
            // colEditSamples
            // 
            colEditSamples.ColumnEdit = repositoryItemButtonEdit2;
            colEditSamples.MaxWidth = 140;
            colEditSamples.MinWidth = 100;
            colEditSamples.Name = "colEditSamples";
            colEditSamples.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            colEditSamples.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            colEditSamples.OptionsColumn.ShowInCustomizationForm = false;
            colEditSamples.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(colEditSamples, "colEditSamples");
            // 
            // repositoryItemButtonEdit2
            // 
            resources.ApplyResources(repositoryItemButtonEdit2, "repositoryItemButtonEdit2");
            repositoryItemButtonEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEdit2.Buttons"), resources.GetString("repositoryItemButtonEdit2.Buttons1"), (int)resources.GetObject("repositoryItemButtonEdit2.Buttons2"), (bool)resources.GetObject("repositoryItemButtonEdit2.Buttons3"), (bool)resources.GetObject("repositoryItemButtonEdit2.Buttons4"), (bool)resources.GetObject("repositoryItemButtonEdit2.Buttons5"), (DevExpress.XtraEditors.ImageLocation)resources.GetObject("repositoryItemButtonEdit2.Buttons6"), (System.Drawing.Image)resources.GetObject("repositoryItemButtonEdit2.Buttons7"), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemButtonEdit2.Buttons8"), resources.GetObject("repositoryItemButtonEdit2.Buttons9"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEdit2.Buttons10"), (bool)resources.GetObject("repositoryItemButtonEdit2.Buttons11")) });
            repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
            repositoryItemButtonEdit2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            repositoryItemButtonEdit2.Click += OnColumnEditSamples;
            // 
            // colConc
            // 
            resources.ApplyResources(colConc, "colConc");
            colConc.FieldName = "Conc";
            colConc.Name = "colConc";
            colConc.OptionsColumn.AllowEdit = false;
            // 
            // IngredientsGrid
            // 
            Controls.Add(grid);
            Name = "IngredientsGrid";
            resources.ApplyResources(this, "$this");
            Load += grid_Load;
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditRecommended).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditApproved).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEdit2).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private System.ComponentModel.IContainer components;
        public Selratia.XtraGrid.SelratiaGridControl grid;
        public Selratia.XtraGrid.SelratiaGridView gridView;
        protected Selratia.XtraGrid.ColibriGridColumn colName;
        protected Selratia.XtraGrid.ColibriGridColumn colEdit;
        protected Selratia.XtraGrid.ColibriGridColumn colEditSamples;
        protected Selratia.XtraGrid.ColibriGridColumn colTradeName;
        protected Selratia.XtraGrid.ColibriGridColumn colTradeNameAlias;
        protected Selratia.XtraGrid.ColibriGridColumn colSupplierAlias;
        protected Selratia.XtraGrid.ColibriGridColumn colApprovedForDALTELIX;
        protected Selratia.XtraGrid.ColibriGridColumn colRecommended;
        protected Selratia.XtraGrid.ColibriGridColumn colSupplier;
        /// <summary>
        /// Read-only fixed-width column whose cells gridView_CustomDrawCell paints.
        /// </summary>
        protected Selratia.XtraGrid.ColibriGridColumn colOverWhiteBlackColor;
        protected Selratia.XtraGrid.ColibriGridColumn colProductCode;
        private Selratia.XtraGrid.ColibriGridColumn colModel;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEditRecommended;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEditApproved;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit2;
        /// <summary>
        /// Read-only column bound to the Conc field.
        /// </summary>
        private Selratia.XtraGrid.ColibriGridColumn colConc;
        private Selratia.XtraGrid.ColibriGridColumn colLotNumber;
    }
}
