/*
 * Deletes colorant sets by passing the OIDs and both callbacks straight to
 * CommandColorantSetDelete.DeleteColorantSets and returning its result.
 */
using System;
using System.Collections.Generic;

using Selratia.Data.Tinting;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class ColorantSetDsDelete : IColorantSetDsDelete
    {
        public bool DeleteColorantSetDs(List<Guid> oids, OverrideYesAllYesNoQuestion deleteColorantSetConfirmationHandler, OverrideFatalError deleteErrorHandler)
        {
            return CommandColorantSetDelete.DeleteColorantSets(oids, deleteColorantSetConfirmationHandler, deleteErrorHandler);
        }
    }
}
