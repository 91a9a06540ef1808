/*
 * Multi-sample variant of RenameSamplesCommand that keeps the inherited renaming behaviour and
 * changes only the command type and when it may run.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

public class RenameAllSamplesCommand : RenameSamplesCommand
{
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.RenameAllSamplesColibriCommand;

    /// <summary>
    /// Requires more than one element id. Null parameters or a null list give false, a count of 1
    /// gives false, and a count of 2 or more gives true.
    /// </summary>
    public override bool CanExecute(Parameters contextMenuParameters)
    {
        return contextMenuParameters?.OidOfElementsToRename != null && 1 < contextMenuParameters.OidOfElementsToRename.Count;
    }

    public RenameAllSamplesCommand(IColibriLoggerSingleton logger,
        IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
    }
}
