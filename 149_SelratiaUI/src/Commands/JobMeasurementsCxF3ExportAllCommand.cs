/*
 * Exposes the shared JobMeasurementCxF3ExportCommand as a second context-menu command with a
 * different command type. Execution and CanExecute are both delegated unchanged, so which
 * measurements get exported depends only on the parameters the menu passes in.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class JobMeasurementsCxF3ExportAllCommand(IColibriLoggerSingleton                                    logger,
                                                 JobMeasurementCxF3ExportCommand                            jobMeasurementCxF3ExportCommand,
                                                 IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>(logger, objectFactory)
    , IContextMenuCommand<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>
{
    /// <summary>
    /// This differs from the "Selected" variant only by this identifier; both wrap the same
    /// injected export command.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.JobMeasurementsCxF3ExportAllColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters parameters, CancellationToken cancellationToken)
    {
        // The result from the shared command, including failures, is returned as is. No code after
        // the await needs the caller's context.
        ICommandResultBase result = await jobMeasurementCxF3ExportCommand.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false);

        return result;
    }

    /// <summary>
    /// Availability follows the wrapped command's rule for the given parameters.
    /// </summary>
    public bool CanExecute(JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters contextMenuParameters)
    {
        return jobMeasurementCxF3ExportCommand.CanExecute(contextMenuParameters);
    }
}
