/*
 * Stores a grid's view layout as compressed bytes in the row's layoutView column and reapplies it
 * during the LOAD phase. Save serializes the grid's views into that one column, and Restore feeds
 * the stored layout to every view of the grid.
 */
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;

using Selratia.Biz.Datasets;
using Selratia.Services.Compressors;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Represents a row of GridKeeper table. 
	/// </summary>
	public class GridKeeper : Base<UIFormsDS, UIFormsDS.GridKeeperDataTable, UIFormsDS.GridKeeperRow, GridKeeperSet, GridKeeper>
	{
		private GridKeeper()
		{
		}

		public GridKeeper(GridKeeperSet parentSet)
			: base(parentSet.DataTable.NewGridKeeperRow(), parentSet)
		{
		}

		public GridKeeper(UIFormsDS.GridKeeperRow GridKeeperRow, GridKeeperSet parentSet)
			: base(GridKeeperRow, parentSet)
		{
		}

		public void Save(GridControl grid)
		{
			foreach (BaseView baseView in grid.Views)
			{
				dataRow.layoutView = StreamCompressor.Compress(s => baseView.SaveLayoutToStream(s));
			}
		}

		public void Restore(GridControl grid, RESTORE_PHASE restorePhase)
		{
			foreach (BaseView baseView in grid.Views)
			{
				// Other phases, or a row with no stored layout, leave the views untouched.
				if (restorePhase == RESTORE_PHASE.LOAD && !dataRow.IslayoutViewNull())
				{
					Stream stream = StreamCompressor.DeCompressIntoStream(dataRow.layoutView);
					baseView.RestoreLayoutFromStream(stream);
				}
			}
		}
	}
}
