/*
 * Pastes results from their XML text into the folder with the given OID by delegating to
 * ResultImpl.Paste, with the flag argument fixed to false and both callbacks passed on unchanged.
 */
using Selratia.BusinessObject;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using Selratia.Library.Backend.Abstractions.Interfaces;

    public class RecipeDsPaste : IRecipeDsPaste
    {
        public bool Paste(
            string sampleXmlStringified,
            Guid folderOid,

            OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer,
            OverrideFatalError overrideFailedCancelCallback)
        {
            return ResultImpl.Paste(sampleXmlStringified, folderOid, false, overrideYesAllYesNoQuestionSaveAnswer, overrideFailedCancelCallback);
        }
    }
}
