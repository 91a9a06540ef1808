/*
 * Context-menu command that clears the measurement history held by an IMeasurementsViewModel.
 * CanExecute offers it only while that view model reports measurements. Execution returns a failed
 * result when the view model is missing or refuses to clear.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class ClearMeasurementHistoryCommand : BaseCommandAsyncWithBaseResult<ClearMeasurementHistoryCommandParameters>, IContextMenuCommand<ClearMeasurementHistoryCommandParameters>
    {
        public ClearMeasurementHistoryCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
        }

        public bool CanExecute(ClearMeasurementHistoryCommandParameters contextMenuParameters)
        {
            // A null view model counts as having no measurements, so the menu entry is disabled.
            return contextMenuParameters.MeasurementsViewModel?.HasMeasurements() ?? false;
        }

        protected override Task<ICommandResultBase> OnExecuteAsync(ClearMeasurementHistoryCommandParameters contextMenuParameters, CancellationToken cancellationToken)
        {
            // Fails with CannotClearMeasurementHistory if the view model is null or
            // ClearMeasurementHistory returns false; the short-circuit keeps the null case from
            // calling the method.
            return Task.FromResult(contextMenuParameters.MeasurementsViewModel is null || !contextMenuParameters.MeasurementsViewModel.ClearMeasurementHistory() 
                ? (ICommandResultBase)CommandResult.CreateFailedCommandResult(LiteralsResx.CannotClearMeasurementHistory) 
                : CommandResult.CreateSuccessCommandResult());
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ClearMeasurementHistoryColibriCommand;
    }
}
