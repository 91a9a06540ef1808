/*
 * Collects the ReportSettings_OID of every selected grid row into a set, so duplicate OIDs
 * collapse to one. The set goes to ReportTemplateCopy.ExecuteString with the statically imported
 * key stringKeyForDataCheckClipBoard, and that string is returned. Errors it reports are shown as
 * fatal-error boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;
using static Selratia.DataBrowser.DataBrowserCommands.ReportTemplateCopy;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandReportTemplateCopy : CommandBase
		{
		public CommandReportTemplateCopy(string name) : base(name)
			{
			}

		public string ExecuteString(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
			{
			int[] selRows = gv.GetSelectedRows();

			ISet<Guid> set = new HashSet<Guid>();

			foreach (int row in selRows)
				{
				// Each selected row must be a ReportSettingsRow, or the cast throws.
				ReportSettingsDS.ReportSettingsRow aRow = (ReportSettingsDS.ReportSettingsRow) gv.GetDataRow(row);
				set.Add(aRow.ReportSettings_OID);
				}

			return ServiceLocator.ObjectFactory.Create<ReportTemplateCopy>()
				.ExecuteString(set, stringKeyForDataCheckClipBoard, (ex) =>
				{
					MessageBoxHelper.Instance.FatalError(ex);
				});
			}
		}
}
