using System.Windows.Forms;
using System.Collections;
using System.Text;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

using Selratia.Biz.Datasets;
using GridControl = DevExpress.XtraGrid.GridControl;
using GridHitInfo = DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo;
using GridView = DevExpress.XtraGrid.Views.Grid.GridView;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Represents a set of ColumnKeeper business objects.
	/// <para></para>Note that all methods that need to parse the DataTable field collumns
	/// en to convert them in a strongly typed object with its properties are considered obsolete
	/// because of poor performance.
	/// <para></para>This is especifically true for methods which return an IList or a ColumnKeeperSet.
	/// </summary>
	public class ColumnKeeperSet : BaseSet<UIFormsDS, UIFormsDS.ColumnKeeperDataTable, UIFormsDS.ColumnKeeperRow, ColumnKeeperSet, ColumnKeeper>
	{
		internal ColumnKeeperSet(UIFormsDS.ColumnKeeperDataTable columnKeeperDataTable, UIFormsBO parentBO)
			: base(columnKeeperDataTable, parentBO)
		{
		}

		/// <summary>
		/// Key is "form_parent_grid_column", each part falling back to Text or Caption when Name is
		/// empty. Two unnamed columns with the same caption in one grid share a row.
		/// </summary>
		protected static string GetPKFromColumn(GridColumn column)
		{
			StringBuilder pk = new StringBuilder(120);
			GridControl grid = column.View.GridControl;
			Form form = grid.FindForm();
			pk.Append(form.Name.Length > 0 ? form.Name : form.Text);
			pk.Append("_");
			Control parent = grid.Parent;
			pk.Append(parent.Name.Length > 0 ? parent.Name : parent.Text);
			pk.Append("_");
			pk.Append(grid.Name.Length > 0 ? grid.Name : grid.Text);
			pk.Append("_");
			pk.Append(column.Name.Length > 0 ? column.Name : column.Caption);
			return pk.ToString();
		}

		/// <summary>
		/// A new keeper stores its key in both fullNameColumn and PrimaryKey so later lookups by
		/// Instance find it.
		/// </summary>
		public ColumnKeeper GetOrAdd(GridColumn column)
		{
			string pk = GetPKFromColumn(column);
			ColumnKeeper columnKeeper = Instance(pk);
			if (columnKeeper == null)
			{
				columnKeeper = new ColumnKeeper(this);
				columnKeeper.DataRow.fullNameColumn = pk;
				columnKeeper.PrimaryKey = pk;
			}
			return columnKeeper;
		}

		public void Save(GridColumn column)
		{
			ColumnKeeper columnKeeper = GetOrAdd(column);
			columnKeeper.Save(column);
		}

		/// <summary>
		/// Columns with no saved row keep their designer settings.
		/// </summary>
		public void Restore(GridColumn column, RESTORE_PHASE restorePhase)
		{
			ColumnKeeper columnKeeper = Instance(GetPKFromColumn(column));
			if (columnKeeper != null)
			{
				columnKeeper.Restore(column, restorePhase);
			}
		}
	}
}
