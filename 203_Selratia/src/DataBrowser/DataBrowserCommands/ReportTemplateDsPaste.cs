/*
 * Forwards a paste unchanged to the injected ReportTemplatePaste. It returns that result, which is
 * false after the fatal-error callback has run.
 */
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class ReportTemplateDsPaste : IReportTemplateDsPaste
	{
		private readonly ReportTemplatePaste reportTemplatePaste;

		public ReportTemplateDsPaste(ReportTemplatePaste reportTemplatePaste)
		{
			this.reportTemplatePaste = reportTemplatePaste;
		}
		public bool Paste(string sampleXmlStringified, Guid folderOid, OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer, OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer, OverrideFatalError overrideFatalError)
		{
			return reportTemplatePaste.Paste(sampleXmlStringified, folderOid, overrideYesAllYesNoQuestionSaveAnswer, overrideCancelAllRenameQuestionSaveAnswer, overrideFatalError);
		}
	}
}
