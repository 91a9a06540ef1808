/*
 * Saves and restores the width, visibility, position, sort and filter of one DevExpress grid
 * column in a row. Save records every setting. Restore applies them only in the SHOWN phase, and
 * it applies visibility and filter only when the column's Tag string opts in.
 */
using System;
using System.Windows.Forms;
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
	/// Represents a row of ColumnKeeper table. 
	/// </summary>
	public class ColumnKeeper : Base<UIFormsDS, UIFormsDS.ColumnKeeperDataTable, UIFormsDS.ColumnKeeperRow, ColumnKeeperSet, ColumnKeeper>
	{
		public ColumnKeeper(ColumnKeeperSet parentSet)
			: base(parentSet.DataTable.NewColumnKeeperRow(), parentSet)
		{
		}

		public ColumnKeeper(UIFormsDS.ColumnKeeperRow columnKeeperRow, ColumnKeeperSet parentSet)
			: base(columnKeeperRow, parentSet)
		{
		}

		public void Save(GridColumn column)
		{
			// Width and visible index are narrowed to short to fit the row columns.
			dataRow.width = (short)column.Width;
			dataRow.visible = column.Visible;
			dataRow.index = (short)column.VisibleIndex;
			// The sort is stored as index|mode|order using the enum names. For example, SortIndex
			// 1, mode Value and order Descending give "1|Value|Descending". A SortIndex of -1
			// means unsorted and clears the field.
			if (column.SortIndex != -1)
			{
				StringBuilder sort = new StringBuilder(32);
				sort.Append(column.SortIndex);
				sort.Append('|');
				sort.Append(column.SortMode);
				sort.Append('|');
				sort.Append(column.SortOrder);
				dataRow.sort = sort.ToString();
			}
			else
			{
				dataRow.sort = null;
			}
			// The filter text is kept only while the column has an active filter.
			if (column.FilterInfo.Type != ColumnFilterType.None)
			{
				dataRow.filterString = column.FilterInfo.FilterString;
				dataRow.filterDisplayText = column.FilterInfo.DisplayText;
			}
			else
			{
				dataRow.filterString = null;
				dataRow.filterDisplayText = null;
			}
		}

		public void Restore(GridColumn column, RESTORE_PHASE restorePhase)
		{
			if (restorePhase == RESTORE_PHASE.SHOWN)
			{
				// The width is applied only to columns the user can resize and whose width is not
				// fixed.
				if (column.OptionsColumn.AllowSize
					&& ! column.OptionsColumn.FixedWidth)
				{
					column.Width = dataRow.width;
				}
				// The Tag is searched as a substring, so one Tag such as "RestoreVisibility
				// RestoreFilter" can enable both.
				if (column.Tag is string && ((string)column.Tag).IndexOf("RestoreVisibility") != -1)
				{
					column.Visible = dataRow.visible;
					column.VisibleIndex = dataRow.index;
				}
				if (!string.IsNullOrEmpty(dataRow.filterString)
					&& !string.IsNullOrEmpty(dataRow.filterDisplayText)
					&& column.Tag is string && ((string)column.Tag).IndexOf("RestoreFilter") != -1 )
				{
					ColumnFilterInfo columnFilterInfo = new ColumnFilterInfo(dataRow.filterString, dataRow.filterDisplayText);
					column.FilterInfo = columnFilterInfo;
				}

				if (!string.IsNullOrEmpty(dataRow.sort))
				{
					string[] sortParts = dataRow.sort.Split('|');
					// Values with fewer than three parts are ignored; Enum.Parse reads back the
					// names written by Save.
					if (sortParts.Length >= 3)
					{
						column.SortIndex = int.Parse(sortParts[0]);
						column.SortMode = (ColumnSortMode) Enum.Parse(typeof(ColumnSortMode), sortParts[1]);
						column.SortOrder = (ColumnSortOrder) Enum.Parse(typeof(ColumnSortOrder), sortParts[2]);
					}
				}
			}
		}
	}
}
