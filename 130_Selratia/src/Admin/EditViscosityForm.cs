/*
 * Lets the user edit one ingredient's viscosity rows in a separate copy, and changes reach the
 * shared data only when OK is pressed. On load, the owner's colorant-set Viscosity table is
 * filtered to the owner's ingredient through a GridDataView. The matching rows are imported into a
 * separate work table, and the grid edits only that copy. Cancel leaves the shared table as it
 * was. OK renumbers Sequence, reconciles each original row with its copy, then imports the
 * leftover new rows. Load casts Owner to EditIngredientForm and uses it directly, so the form must
 * be shown with such an owner.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.DXErrorProvider;
using Selratia.Images;
using Selratia.Ui.Validators;
using Selratia.Ui.Message.Windows;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Admin
{
	public class EditViscosityForm : Selratia.Controls.UI.RootForm2
	{
		DevExpress.XtraEditors.PanelControl panelButtons;
		DevExpress.XtraEditors.SimpleButton btnCancel;
		DevExpress.XtraEditors.SimpleButton btnOK;
		DevExpress.XtraGrid.GridControl gridControl;
		DevExpress.XtraGrid.Views.Grid.GridView gridView;
		DevExpress.XtraGrid.Columns.GridColumn colViscosity_OID;
		DevExpress.XtraGrid.Columns.GridColumn colIngredient_OID;
		DevExpress.XtraGrid.Columns.GridColumn colSequence;
		DevExpress.XtraGrid.Columns.GridColumn colViscosity;
		DevExpress.XtraGrid.Columns.GridColumn colSolvConc;
		DevExpress.XtraGrid.Columns.GridColumn colInk;
		DevExpress.XtraGrid.Columns.GridColumn colUnit;
		DevExpress.XtraEditors.SimpleButton btnNew;
		DevExpress.XtraEditors.SimpleButton btnDelete;
		DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupUnit;

		private GridDataView viscosityDataView;
		/// <summary>
		/// Detached copy bound to the grid; rows keep the Viscosity_OID of the parent rows they
		/// were imported from, which is how OK matches them back.
		/// </summary>
		private ColorantSetDS.ViscosityDataTable workTable;
		private System.Data.DataTable lookupUnitTable;
		
		private EditIngredientForm parentEditForm;

		private System.ComponentModel.IContainer components = null;
		
		public EditViscosityForm()
		{
			InitializeComponent();
			
			ImageLoader imageLoader = ImageLoader.Instance;

			this.Icon = imageLoader.GetColorantSetIcon();
		}

		private void EditViscosityForm_Load(object sender, System.EventArgs e)
		{
			parentEditForm = this.Owner as EditIngredientForm;

			viscosityDataView = new GridDataView();
			viscosityDataView.Table = parentEditForm.ColorantSet.Viscosity;
			// The ingredient OID is quoted as a string literal inside the DataView filter
			// expression.
			viscosityDataView.InternalRowFilter = "Ingredient_OID='" + parentEditForm.IngredientRow.Ingredient_OID.ToString() + "'";

			// ImportRow keeps each row's state, so a row still Added in the parent is Added here
			// too, which the merge in btnOK_Click relies on.
			workTable = new ColorantSetDS.ViscosityDataTable();
			foreach (System.Data.DataRowView drv in viscosityDataView)
			{
				workTable.ImportRow(drv.Row);
			}
			
			gridControl.DataSource = workTable;

			InitLookupUnit();
		}

		/// <summary>
		/// Fills the unit dropdown with one row per VISCOSITY_UNIT value: the int is the stored
		/// value and the display name is the visible text, with the int column hidden.
		/// </summary>
		private void InitLookupUnit()
		{
			lookupUnitTable = new System.Data.DataTable();
			lookupUnitTable.Columns.Add("Unit", typeof(int));
			lookupUnitTable.Columns.Add("UnitLiteral", Type.GetType("System.String"));
			
			foreach (VISCOSITY_UNIT en in Enum.GetValues(typeof(VISCOSITY_UNIT)))
			{
				var newRow = lookupUnitTable.NewRow();
				newRow["Unit"] = (int)en; 
				newRow["UnitLiteral"] = ViscosityUnitObject.FromEnum(en).DisplayName;

				lookupUnitTable.Rows.Add(newRow);
			}

			lookupUnit.DataSource = lookupUnitTable;
			
			lookupUnit.PopulateColumns();
			lookupUnit.Columns[0].Visible = false;
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			// AddNewRow raises InitNewRow, which fills the defaults before the editor opens on the
			// ink column.
			gridView.AddNewRow();
			gridView.FocusedColumn = colInk;
			gridView.ShowEditor();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (gridView.SelectedRowsCount == 0)
			{
				return;
			}

			DialogResult result = MessageBoxHelper.Instance.YesNoQuestion("DELETING_VISCOSITIES_ARE_YOU_SURE");
			if (result == DialogResult.Yes)
			{
				int[] rows = gridView.GetSelectedRows();
				// Handles are processed from last to first, so removing a row cannot shift the
				// handles still to be read.
				for (int i = rows.Length-1; i >= 0; i--)
				{
					ColorantSetDS.ViscosityRow row = gridView.GetDataRow(rows[i]) as ColorantSetDS.ViscosityRow;
					row.Delete();
				}
			}
		}
		
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.gridView.CloseEditor();
			// UpdateCurrentRow runs ValidateRow; on failure the dialog stays open.
			if (!this.gridView.UpdateCurrentRow())
			{
				this.DialogResult = DialogResult.None;
				return;
			}

			// Every row uses up a position, even a deleted one, so rows A, deleted B, C get 0 and
			// 2. Deleted rows are checked first because reading their fields throws.
			int sequence = 0;
			foreach (ColorantSetDS.ViscosityRow row in workTable)
			{
				if (row.RowState != DataRowState.Deleted && row.Sequence != sequence)
				{
					row.Sequence = sequence;
				}
				sequence++;
			}

			// Runs backwards because deleting an Added row removes it from the table and shifts
			// later indices.
			for (int i = parentEditForm.ColorantSet.Viscosity.Count - 1; i >= 0; i--)
			{
				ColorantSetDS.ViscosityRow row = parentEditForm.ColorantSet.Viscosity[i];
				if (row.RowState != DataRowState.Deleted && row.Ingredient_OID == parentEditForm.IngredientRow.Ingredient_OID)
				{
					ColorantSetDS.ViscosityRow wrk = workTable.FindByViscosity_OID(row.Viscosity_OID);
					if (wrk == null || wrk.RowState == DataRowState.Deleted)
					{
						row.Delete();
						continue;
					}

					// Unchanged copies need no write. An Added copy of an Added parent row cannot
					// show whether it was edited, so its values are always copied.
					if (wrk.RowState == DataRowState.Modified || (wrk.RowState == DataRowState.Added  && row.RowState == DataRowState.Added))
					{
						row.InkConc = wrk.InkConc;
						row.Sequence = wrk.Sequence;
						row.SolvConc = wrk.SolvConc;
						row.Unit = wrk.Unit;
						row.Viscosity = wrk.Viscosity;
					}

					// Marks the copy as handled: Added copies vanish at once, others vanish at
					// AcceptChanges, so only rows created in this dialog remain.
					wrk.Delete();
				}
			}

			workTable.AcceptChanges();
			foreach (ColorantSetDS.ViscosityRow row in workTable)
			{
				// SetAdded needs the Unchanged state that AcceptChanges just gave, and the import
				// then shows these rows as inserts in the parent.
				row.SetAdded();
				parentEditForm.ColorantSet.Viscosity.ImportRow(row);
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		
		private void gridView_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
		{
			this.gridView.SetRowCellValue(e.RowHandle, colViscosity_OID, SequentialGuidCreator.NewGuid());
			this.gridView.SetRowCellValue(e.RowHandle, colIngredient_OID, parentEditForm.IngredientRow.Ingredient_OID);
			// Sequence is provisional; OK renumbers it. The unit default needs at least one
			// ColorantSet row.
			this.gridView.SetRowCellValue(e.RowHandle, colSequence, gridView.RowCount);
			this.gridView.SetRowCellValue(e.RowHandle, this.colInk, 10);
			this.gridView.SetRowCellValue(e.RowHandle, this.colSolvConc, 10);
			this.gridView.SetRowCellValue(e.RowHandle, this.colViscosity, 10);
			this.gridView.SetRowCellValue(e.RowHandle, this.colUnit, parentEditForm.ColorantSet.ColorantSet[0].GetDefaultViscosityUnit().Unit);
		}

		/// <summary>
		/// All three checks run, so every failing rule is reported, not just the first one.
		/// </summary>
		private void gridViewSuppliers_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
		{
			if (!CellValidation.CompareRowCell(gridView, e.RowHandle, this.colInk, ">", 0d))
			{
				e.Valid = false;
			}
			if (!CellValidation.CompareRowCell(gridView, e.RowHandle, this.colSolvConc, ">=", 0d))
			{
				e.Valid = false;
			}
			if (!CellValidation.CompareRowCell(gridView, e.RowHandle, this.colViscosity, ">", 0d))
			{
				e.Valid = false;
			}
		}

		private void gridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			if (gridView.FocusedColumn == colInk || gridView.FocusedColumn == this.colSolvConc || gridView.FocusedColumn == this.colViscosity)
			{
				try
				{
					// The value is parsed only to test it; the result is thrown away.
					double d = Convert.ToDouble(e.Value);
				}
				catch (Exception)
				{
					e.Valid = false;
					e.ErrorText = "must be numeric";
				}
			}
		}

		private void gridView_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
		{
			// Suppresses the grid's own invalid-row prompt; the focused row stays in edit.
			e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// colUnit shows unit names through lookupUnit, and MultiSelect lets Delete act on several
		/// rows at once.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditViscosityForm));
			this.panelButtons = new DevExpress.XtraEditors.PanelControl();
			this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
			this.btnNew = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colViscosity_OID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colIngredient_OID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSequence = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colInk = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSolvConc = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colViscosity = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colUnit = new DevExpress.XtraGrid.Columns.GridColumn();
			this.lookupUnit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lookupUnit)).BeginInit();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnDelete);
			this.panelButtons.Controls.Add(this.btnNew);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnOK);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// gridControl
			// 
			this.gridControl.DataMember = null;
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gridControl.EmbeddedNavigator.Anchor")));
			this.gridControl.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("gridControl.EmbeddedNavigator.Enabled")));
			this.gridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridControl.EmbeddedNavigator.ImeMode")));
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																											   this.lookupUnit});
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																									this.gridView});
			// 
			// gridView
			// 
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							this.colViscosity_OID,
																							this.colIngredient_OID,
																							this.colSequence,
																							this.colInk,
																							this.colSolvConc,
																							this.colViscosity,
																							this.colUnit});
			this.gridView.GridControl = this.gridControl;
			resources.ApplyResources(this.gridView, "gridView");
			this.gridView.Name = "gridView";
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsSelection.MultiSelect = true;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView_ValidatingEditor);
			this.gridView.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.gridView_InitNewRow);
			this.gridView.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridView_InvalidRowException);
			this.gridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gridViewSuppliers_ValidateRow);
			// 
			// colViscosity_OID
			// 
			resources.ApplyResources(this.colViscosity_OID, "colViscosity_OID");
			this.colViscosity_OID.FieldName = "Viscosity_OID";
			this.colViscosity_OID.Name = "colViscosity_OID";
			// 
			// colIngredient_OID
			// 
			resources.ApplyResources(this.colIngredient_OID, "colIngredient_OID");
			this.colIngredient_OID.FieldName = "Ingredient_OID";
			this.colIngredient_OID.Name = "colIngredient_OID";
			// 
			// colSequence
			// 
			resources.ApplyResources(this.colSequence, "colSequence");
			this.colSequence.FieldName = "Sequence";
			this.colSequence.Name = "colSequence";
			// 
			// colInk
			// 
			resources.ApplyResources(this.colInk, "colInk");
			this.colInk.FieldName = "InkConc";
			this.colInk.Name = "colInk";
			// 
			// colSolvConc
			// 
			resources.ApplyResources(this.colSolvConc, "colSolvConc");
			this.colSolvConc.FieldName = "SolvConc";
			this.colSolvConc.Name = "colSolvConc";
			// 
			// colViscosity
			// 
			resources.ApplyResources(this.colViscosity, "colViscosity");
			this.colViscosity.FieldName = "Viscosity";
			this.colViscosity.Name = "colViscosity";
			// 
			// colUnit
			// 
			this.colUnit.ColumnEdit = this.lookupUnit;
			resources.ApplyResources(this.colUnit, "colUnit");
			this.colUnit.FieldName = "Unit";
			this.colUnit.Name = "colUnit";
			// 
			// lookupUnit
			// 
			this.lookupUnit.DisplayMember = "UnitLiteral";
			resources.ApplyResources(this.lookupUnit, "lookupUnit");
			this.lookupUnit.DropDownRows = 4;
			this.lookupUnit.Name = "lookupUnit";
			this.lookupUnit.ShowFooter = false;
			this.lookupUnit.ShowHeader = false;
			this.lookupUnit.ValueMember = "Unit";
			// 
			// EditViscosityForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.gridControl);
			this.Controls.Add(this.panelButtons);
			this.Name = "EditViscosityForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.EditViscosityForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).EndInit();
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lookupUnit)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
