/*
 * Exposes ReportTemplateCopy through the clipboard interface. It turns the OID list into a
 * HashSet, which drops duplicates, and supplies the fixed clipboard key that starts the string.
 */
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;
using System.Collections.Generic;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class ReportTemplateDsExportToClipboard : IReportTemplateDsExportToClipboard
	{
		private readonly ReportTemplateCopy reportTemplateCopy;

		public ReportTemplateDsExportToClipboard(ReportTemplateCopy reportTemplateCopy)
		{
			this.reportTemplateCopy = reportTemplateCopy;
		}

		public string Copy(List<Guid> oids, OverrideFatalError overrideFatalError)
		{
			return reportTemplateCopy.ExecuteString(new HashSet<Guid>(oids), @"{482A8B21-D4F7-454B-9732-9DCD910A053F}", overrideFatalError);
		}
	}
}
