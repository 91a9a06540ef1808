/*
 * Holds one saved toolbar layout for a DevExpress bar dock, stored compressed in the row's
 * layoutView column. Save copies the dock manager's bars and its full-menu options into a
 * temporary BarManager, serializes that manager's layout and compresses it. Restore decompresses
 * the stored bytes and applies them to the dock's own manager, and only in the LOAD phase.
 */
using System.IO;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Attributes;
using Selratia.Services.Compressors;
using DevExpress.XtraBars;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Represents a row of BarDockKeeper table. 
	/// </summary>
	public class BarDockKeeper : Base<UIFormsDS, UIFormsDS.BarDockKeeperDataTable, UIFormsDS.BarDockKeeperRow, BarDockKeeperSet, BarDockKeeper>
	{
		private BarDockKeeper()
		{
		}
		public BarDockKeeper(BarDockKeeperSet parentSet)
			: base(parentSet.DataTable.NewBarDockKeeperRow(), parentSet)
		{
		}
		public BarDockKeeper(UIFormsDS.BarDockKeeperRow barDockKeeperRow, BarDockKeeperSet parentSet)
			: base(barDockKeeperRow, parentSet)
		{
		}
		public void Save(BarDockControl barDockControl)
		{
			// Nothing is saved when the dock's manager does not allow customization.
			if (barDockControl.Manager.AllowCustomization)
			{
				BarManager tempBarManager = new BarManager();
				foreach (Bar bar in barDockControl.Manager.Bars)
				{
					// Bars tagged exactly "NoStateRestauration" are left out of the saved layout.
					if (!(bar.Tag is string && (string)bar.Tag == "NoStateRestauration"))
					{
						tempBarManager.Bars.Add(bar);
					}
				}
				tempBarManager.ShowFullMenus = barDockControl.Manager.ShowFullMenus;
				tempBarManager.ShowFullMenusAfterDelay = barDockControl.Manager.ShowFullMenusAfterDelay;
				dataRow.layoutView = StreamCompressor.Compress(stream => tempBarManager.SaveLayoutToStream(stream));
			}
		}
		public void Restore(BarDockControl barDockControl, RESTORE_PHASE restorePhase)
		{
			// Nothing happens in other phases, or when no layout was ever saved for this row.
			if (restorePhase == RESTORE_PHASE.LOAD && !dataRow.IslayoutViewNull())
			{
				Stream stream = StreamCompressor.DeCompressIntoStream(dataRow.layoutView);
				barDockControl.Manager.RestoreLayoutFromStream(stream);
			}
		}
		/// <summary>$Id$<para></para>CVS ID for file versioning.
		/// </summary>
		public static string VssId = "$Id$";
	}
}
