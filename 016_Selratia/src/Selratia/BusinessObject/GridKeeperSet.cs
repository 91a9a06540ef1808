/*
 * Maps each grid control to its GridKeeper row by a key built from the grid's form, its parent and
 * its own name, then hands saving and restoring to that row.
 */
using System.Windows.Forms;
using System.Text;
using DevExpress.XtraGrid;

using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Represents a set of GridKeeper business objects.
	/// </summary>
	public class GridKeeperSet : BaseSet<UIFormsDS, UIFormsDS.GridKeeperDataTable, UIFormsDS.GridKeeperRow, GridKeeperSet, GridKeeper>
	{
		internal GridKeeperSet(UIFormsDS.GridKeeperDataTable GridKeeperDataTable, UIFormsBO parentBO)
			: base(GridKeeperDataTable, parentBO)
		{
		}

		/// <summary>
		/// Each part uses the Name, or the Text when the Name is empty, joined by underscores, e.g.
		/// "OrdersForm_tabPage1_gridOrders".
		/// </summary>
		protected static string GetPKFromGrid(GridControl grid)
		{
			StringBuilder pk = new StringBuilder(100);
			Form form = grid.FindForm();
			pk.Append(form.Name.Length > 0 ? form.Name : form.Text);
			pk.Append("_");
			pk.Append(grid.Parent.Name.Length > 0 ? grid.Parent.Name : grid.Parent.Text);
			pk.Append("_");
			pk.Append(grid.Name.Length > 0 ? grid.Name : grid.Text);
			return pk.ToString();
		}

		public GridKeeper GetOrAdd(GridControl grid)
		{
			string pk = GetPKFromGrid(grid);
			GridKeeper gridKeeper = Instance(pk);
			if (gridKeeper == null)
			{
				gridKeeper = new GridKeeper(this);
				gridKeeper.DataRow.fullNameGrid = pk;
				gridKeeper.PrimaryKey = pk;
			}
			return gridKeeper;
		}

		public void Save(GridControl grid)
		{
			// Save creates the row on first use.
			GetOrAdd(grid).Save(grid);
		}

		public void Restore(GridControl grid, RESTORE_PHASE restorePhase)
		{
			// Restore never creates a row, so a grid without a saved layout keeps its designed
			// layout.
			GridKeeper columnKeeper = Instance(GetPKFromGrid(grid));
			if (columnKeeper != null)
			{
				columnKeeper.Restore(grid, restorePhase);
			}
		}
	}
}
