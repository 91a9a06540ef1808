/*
 * Pastes samples from their XML text into a folder by delegating to SamplePasteHelper.Paste, using
 * the same key literal as SampleDsExportToClipboard. A null folder OID is passed through as is,
 * the flag argument is fixed to false, and every question and error callback is forwarded
 * unchanged.
 */
using System;
using Selratia.BusinessObject;
using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class SampleDsPaste : ISampleDsPaste
    {
        public bool Paste(
            string sampleXmlStringified, 
            Guid? folderOid,
            OverrideYesAllYesNoQuestion overrideYesAllYesNoQuestion,
            OverrideFatalError overrideFatalError,
            OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer,
            OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer,
            OverrideFatalError overrideFailedCancelCallback)
        {
            return SamplePasteHelper.Paste(sampleXmlStringified, "{9191E212-59E2-4091-8AF3-AE27412B93F9}", folderOid, false, overrideYesAllYesNoQuestion,
                overrideFatalError, overrideYesAllYesNoQuestionSaveAnswer,
                overrideCancelAllRenameQuestionSaveAnswer, overrideFailedCancelCallback);
        }
    }
}
