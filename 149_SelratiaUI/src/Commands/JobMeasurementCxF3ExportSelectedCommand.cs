/*
 * Wraps the shared JobMeasurementCxF3ExportCommand as a context-menu command with its own command
 * type. Both execution and the availability check are passed straight to that injected command, so
 * they can't disagree with it. The logger and object factory go to the base class.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class JobMeasurementCxF3ExportSelectedCommand(IColibriLoggerSingleton                                    logger,
                                                     JobMeasurementCxF3ExportCommand                            jobMeasurementCxF3ExportCommand,
                                                     IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>(logger, objectFactory)
    , IContextMenuCommand<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>
{
    /// <summary>
    /// This identifier is all that sets this class apart from JobMeasurementsCxF3ExportAllCommand,
    /// which forwards to the same export command.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.JobMeasurementsCxF3ExportSelectedColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters parameters, CancellationToken cancellationToken)
    {
        // The wrapped command's result, success or failure, is returned unchanged.
        // ConfigureAwait(false) is used because nothing after the await needs the caller's
        // context.
        ICommandResultBase result = await jobMeasurementCxF3ExportCommand.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false);

        return result;
    }

    /// <summary>
    /// This uses the wrapped command's own rule, so the menu entry is enabled exactly when that
    /// command accepts the parameters.
    /// </summary>
    public bool CanExecute(JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters contextMenuParameters)
    {
        return jobMeasurementCxF3ExportCommand.CanExecute(contextMenuParameters);
    }
}
