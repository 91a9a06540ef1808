/*
 * Implements IRecipeDsPaste with both Paste overloads throwing NotImplementedException for any
 * input, so a caller bound to this type gets an exception instead of a result.
 */
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class DummyRecipeDsPaste : IRecipeDsPaste
    {
        public bool Paste(string sampleXmlStringified, Guid folderOid, OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer, OverrideFatalError overrideFailedCancelCallback)
        {
            throw new System.NotImplementedException();
        }

        public bool Paste(string sampleXmlStringified, Guid folderOid)
        {
            throw new System.NotImplementedException();
        }
    }
}
