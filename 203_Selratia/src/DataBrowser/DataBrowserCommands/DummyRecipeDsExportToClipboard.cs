/*
 * Implements IRecipeDsExportToClipboard with a GetCopyString that always throws
 * NotImplementedException, whatever oids or callback it receives.
 */
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;
using System.Collections.Generic;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class DummyRecipeDsExportToClipboard : IRecipeDsExportToClipboard
    {
        public string GetCopyString(System.Collections.Generic.List<System.Guid> oids, OverrideErrorOrWarning noPermission)
        {
            throw new System.NotImplementedException();
        }
    }
}
