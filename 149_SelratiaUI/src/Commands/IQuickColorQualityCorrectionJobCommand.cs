/*
 * A context menu command taking OpenPreviewElementsCommandParameters that also reports a set of
 * Permission values.
 */
using System.Collections.Generic;
using Selratia.Ui.Interfaces;
using Selratia.Permissions;

namespace Selratia.Ui.Commands
{
    public interface  IQuickColorQualityCorrectionJobCommand: 
        IContextMenuCommand<OpenPreviewElementsCommandParameters>
    {
        IEnumerable<Permission> GetPermissions();
    }
}
