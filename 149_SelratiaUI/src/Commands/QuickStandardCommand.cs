/*
 * Context menu command that creates a quick standard from a single measurement history element.
 * CanExecute allows exactly one selected element, a present main view model, and an element that
 * is a measurement history preview. OnExecuteAsync takes the last sample of that history and hands
 * it, together with the history name, to QuickStandardFromMeasurementHistoryCommand.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class QuickStandardCommand :
    BaseCommandAsyncWithBaseResult<OpenPreviewElementsCommandParameters>,
    IContextMenuCommand<OpenPreviewElementsCommandParameters>
{
    /// <summary>
    /// Performs the actual standard creation; this command only selects the sample and builds its
    /// parameters.
    /// </summary>
    private readonly QuickStandardFromMeasurementHistoryCommand quickStandardFromMeasurementHistoryCommand;

    public QuickStandardCommand(
        IColibriLoggerSingleton logger,
        QuickStandardFromMeasurementHistoryCommand quickStandardFromMeasurementHistoryCommand,
        IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.quickStandardFromMeasurementHistoryCommand = quickStandardFromMeasurementHistoryCommand;
    }

    public bool CanExecute(OpenPreviewElementsCommandParameters contextMenuParameters)
    {
        // A null argument throws, whereas each of the checks below just logs and returns false.
        if (contextMenuParameters == null)
        {
            throw new ArgumentNullException(nameof(contextMenuParameters));
        }

        if (contextMenuParameters.Elements.Count == 0)
        {
            Logger.Debug("No element selected.");
            return false;
        }

        if (contextMenuParameters.MainViewModel == null)
        {
            Logger.Debug("No MainViewModel available.");
            return false;
        }

        if (contextMenuParameters.Elements.Count > 1)
        {
            Logger.Debug("Quick standard currently implement for only one element.");
            return false;
        }

        // With exactly one element left, this is true only when that element passes
        // IsAllowedElement.
        return contextMenuParameters.Elements.FirstOrDefault(IsAllowedElement) != null;
    }

    private static bool IsAllowedElement(IPreviewElement i)
    {
        return i is IPreviewMeasurementHistoryModel;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.QuickStandardColibriCommand;

    protected override async Task<ICommandResultBase?> OnExecuteAsync(
        OpenPreviewElementsCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // Get an element
        MeasurementHistoryModel? historyModel = parameters.Elements.FirstOrDefault() as MeasurementHistoryModel;
        // CanExecute checks the interface while this needs the concrete MeasurementHistoryModel;
        // any other element ends here with a failed result and the localized error text.
        if (historyModel is null)
        {
            return new CommandResult(false, LiteralsResx.ERROR);
        }

        // Get a sample from it
        var sample = historyModel.Samples.Last();

        // No folder, Guid.Empty as the template oid and no custom properties are passed, so the
        // standard gets only the sample, the root view model and the history name.
        return await this.quickStandardFromMeasurementHistoryCommand.ExecuteAsync(
                new QuickStandardFromMeasurementHistoryCommandParameters(sample, parameters.MainViewModel, null,
                    Guid.Empty, null, historyModel.Name),
                cancellationToken);
    }
}
