/*
 * On Load, copies the ingredient's composition rows from ColorantSetBO into a private DataTable,
 * lets the user edit that copy in a grid, and merges it back when OK is clicked. IngredientRow and
 * ColorantSetBO must be set before the form is shown, because FillGrid reads both. WriteBack
 * matches copy rows to set rows by IngredientComposition_OID. Set rows whose OID no longer appears
 * in the copy are deleted, rows with a known OID are updated field by field, and rows without an
 * OID become new set rows. Only the OK click calls WriteBack, so closing the form any other way
 * leaves the set untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework.SequentialGuids;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// Edits what an ingredient is made of: its IngredientComposition rows, each naming another
    /// ingredient of the colorant set (the element) and its concentration. The rows are edited in a
    /// copy; OK writes them back into the colorant set (changed rows updated, new rows added,
    /// removed rows deleted), Cancel leaves the set as it was.
    /// </summary>
    public class IngredientCompositionForm : XtraForm
    {
        private const string ColumnOid = "IngredientComposition_OID";
        private const string ColumnElement = "Element_Ingredient_OID";
        private const string ColumnConcentration = "Concentration";

        private readonly DataGridView gridComposition;
        private readonly SimpleButton buttonOk;
        private readonly SimpleButton buttonCancel;
        /// <summary>
        /// Detached copy of the composition rows, holding the OID, the element OID and the
        /// concentration; the grid binds to this table, never to the set.
        /// </summary>
        private readonly DataTable editTable = new DataTable("Composition");

        public IngredientCompositionForm()
        {
            editTable.Columns.Add(ColumnOid, typeof(Guid));
            editTable.Columns.Add(ColumnElement, typeof(Guid));
            editTable.Columns.Add(ColumnConcentration, typeof(double));

            gridComposition = new DataGridView
            {
                Name = "gridComposition",
                Location = new Point(12, 12),
                Size = new Size(360, 200),
                AutoGenerateColumns = false,
                RowHeadersVisible = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            buttonOk = new SimpleButton { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, 222), Size = new Size(75, 23) };
            buttonCancel = new SimpleButton { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 222), Size = new Size(75, 23) };
            buttonOk.Click += (s, e) => WriteBack();
            Controls.Add(gridComposition);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            CancelButton = buttonCancel;
            ClientSize = new Size(384, 257);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Composition";
            Load += (s, e) => FillGrid();
        }

        /// <summary>The ingredient whose composition is edited.</summary>
        public ColorantSetDS.IngredientRow IngredientRow { get; set; }

        /// <summary>The colorant set holding the ingredient, its elements and the composition rows.</summary>
        public ColorantSetBO ColorantSetBO { get; set; }

        /// <summary>An element choice, shown by the ingredient's name.</summary>
        private sealed class ElementItem
        {
            public ElementItem(Guid oid, string name) { Oid = oid; Name = name; }
            public Guid Oid { get; }
            public string Name { get; }
        }

        /// <summary>The composition rows of the edited ingredient, deleted ones left out.</summary>
        private IEnumerable<ColorantSetDS.IngredientCompositionRow> OwnRows()
        {
            // Deleted rows are skipped because their current values can't be read, and rows
            // without an Ingredient_OID can't belong to the ingredient.
            return ColorantSetBO.IngredientComposition.Rows.Cast<ColorantSetDS.IngredientCompositionRow>()
                .Where(r => r.RowState != DataRowState.Deleted && !r.IsIngredient_OIDNull() && r.Ingredient_OID == IngredientRow.Ingredient_OID);
        }

        /// <summary>
        /// Builds the element choices and the grid columns, then reloads the copy from the set.
        /// </summary>
        private void FillGrid()
        {
            // Every other ingredient of the set can be an element.
            List<ElementItem> elements = ColorantSetBO.Ingredient.Rows.Cast<ColorantSetDS.IngredientRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r.Ingredient_OID != IngredientRow.Ingredient_OID)
                .Select(r => new ElementItem(r.Ingredient_OID, r.IsNameNull() ? string.Empty : r.Name))
                .ToList();

            // Clearing first keeps the columns from being added twice if FillGrid runs again.
            gridComposition.Columns.Clear();
            // The combo column stores the element's Ingredient_OID in the copy and shows its name;
            // the edited ingredient is left out of the choices, so it can't be picked as its own
            // element.
            gridComposition.Columns.Add(new DataGridViewComboBoxColumn
            {
                Name = ColumnElement,
                HeaderText = "Ingredient",
                DataPropertyName = ColumnElement,
                DataSource = elements,
                ValueMember = nameof(ElementItem.Oid),
                DisplayMember = nameof(ElementItem.Name),
                FillWeight = 70
            });
            gridComposition.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = ColumnConcentration,
                HeaderText = "Concentration",
                DataPropertyName = ColumnConcentration,
                FillWeight = 30
            });

            // Clearing first keeps a repeated load from doubling the rows.
            editTable.Rows.Clear();
            foreach (ColorantSetDS.IngredientCompositionRow row in OwnRows())
            {
                // Null element and concentration values are copied as DBNull, so the copy keeps an
                // empty value distinct from zero.
                editTable.Rows.Add(
                    row.IngredientComposition_OID,
                    row.IsElement_Ingredient_OIDNull() ? (object)DBNull.Value : row.Element_Ingredient_OID,
                    row.IsConcentrationNull() ? (object)DBNull.Value : row.Concentration);
            }
            // Marks every copied row as Unchanged, so a row the user deletes stays in the table in
            // the Deleted state; WriteBack filters that state out.
            editTable.AcceptChanges();
            gridComposition.DataSource = editTable;
        }

        private void WriteBack()
        {
            // Commits the cell still being edited, so a value typed but not yet left reaches
            // editTable before it is read.
            gridComposition.EndEdit();

            // Rows without an element are not kept.
            List<DataRow> edited = editTable.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r[ColumnElement] != DBNull.Value)
                .ToList();
            // OIDs of the copy rows that survive; rows added in the grid have no OID and are not
            // in this set. Example: with set rows A and B loaded and B's element cleared, edited
            // holds only A, keptOids is {A}, and B is deleted below.
            HashSet<Guid> keptOids = new HashSet<Guid>(edited.Where(r => r[ColumnOid] != DBNull.Value).Select(r => (Guid)r[ColumnOid]));

            // ToList takes a snapshot first, because Delete changes RowState (which OwnRows
            // filters on) and can remove a never-accepted row from the collection being
            // enumerated.
            foreach (ColorantSetDS.IngredientCompositionRow row in OwnRows().ToList())
            {
                if (!keptOids.Contains(row.IngredientComposition_OID))
                {
                    row.Delete();
                }
            }

            foreach (DataRow editRow in edited)
            {
                // A copy row whose OID is DBNull, or can no longer be found in the set, is treated
                // as new.
                ColorantSetDS.IngredientCompositionRow row = editRow[ColumnOid] == DBNull.Value
                    ? null
                    : ColorantSetBO.IngredientComposition.FindByIngredientComposition_OID((Guid)editRow[ColumnOid]);
                bool isNew = row == null;
                if (isNew)
                {
                    row = ColorantSetBO.IngredientComposition.NewIngredientCompositionRow();
                    // New rows get a fresh sequential GUID and belong to the edited ingredient;
                    // the copy row itself stays without an OID.
                    row.IngredientComposition_OID = SequentialGuidCreator.NewGuid();
                    row.Ingredient_OID = IngredientRow.Ingredient_OID;
                }
                Guid element = (Guid)editRow[ColumnElement];
                // Fields are only assigned when new or different, so a row the user didn't change
                // is not written to.
                if (isNew || row.IsElement_Ingredient_OIDNull() || row.Element_Ingredient_OID != element)
                {
                    row.Element_Ingredient_OID = element;
                }
                // An emptied concentration clears the set's value; otherwise the value is written
                // only for new rows or when it differs.
                if (editRow[ColumnConcentration] == DBNull.Value)
                {
                    if (!row.IsConcentrationNull())
                    {
                        row.SetConcentrationNull();
                    }
                }
                else if (isNew || row.IsConcentrationNull() || row.Concentration != (double)editRow[ColumnConcentration])
                {
                    row.Concentration = (double)editRow[ColumnConcentration];
                }
                if (isNew)
                {
                    // The new row is added only after all its fields are set, so it enters the
                    // table complete.
                    ColorantSetBO.IngredientComposition.AddIngredientCompositionRow(row);
                }
            }
        }
    }
}
