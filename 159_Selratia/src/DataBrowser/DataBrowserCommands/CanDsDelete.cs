/*
 * Deletes the cans with the given OIDs by handing the list and both callbacks unchanged to the
 * static CommandCanDelete.Delete and returning its result.
 */
using System;
using System.Collections.Generic;

using Selratia.Biz.Datasets;
using Selratia.Data.Tinting;
using Selratia.DataLayer;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CanDsDelete : ICanDsDelete
    {
        public bool Delete(List<Guid> canOids, OverrideYesAllYesNoQuestion canDeleteConfirmationHandler, OverrideFatalError canDeleteErrorHandler)
        {
            return CommandCanDelete.Delete(canOids, canDeleteConfirmationHandler, canDeleteErrorHandler);
        }
    }
}
