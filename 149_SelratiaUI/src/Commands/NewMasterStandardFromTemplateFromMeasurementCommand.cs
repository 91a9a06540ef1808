/*
 * Creates a master standard from a measured sample plus a standard template that the user picks
 * from a modal library. OnExecuteAsync asks the library UI service to show the template selection,
 * passing a handler for the selected element and an empty action for the other callback. The
 * handler takes the Oid of the first selected element and forwards it, together with the sample,
 * host view model and option properties, to the quick-standard command. The success result
 * returned here does not depend on that command's outcome.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

/// <summary>
/// Same shape as the measurement-only parameters class: three values set in the constructor and
/// read-only afterwards.
/// </summary>
public class NewMasterStandardFromTemplateFromMeasurementCommandParameters
{
    public NewMasterStandardFromTemplateFromMeasurementCommandParameters(IModalStackProviderAndMainViewModel root, AbstractSample sample, 
        System.Collections.Generic.Dictionary<string, Property> optionCustomProperties)
    {
        Root = root;
        Sample = sample;
        OptionCustomProperties = optionCustomProperties;
    }

    public AbstractSample Sample { get; }
    public IModalStackProviderAndMainViewModel Root { get; }
    public System.Collections.Generic.Dictionary<string, Property> OptionCustomProperties { get; }
}
public class NewMasterStandardFromTemplateFromMeasurementCommand : BaseCommandAsyncWithBaseResult<NewMasterStandardFromTemplateFromMeasurementCommandParameters>, INewMasterStandardFromTemplateFromMeasurementCommand
{
    private readonly ILibraryUiService libraryUiService;
    private readonly QuickStandardFromMeasurementHistoryCommand quickStandardFromMeasurementHistoryCommand;

    public NewMasterStandardFromTemplateFromMeasurementCommand(IColibriLoggerSingleton logger, ILibraryUiService libraryUiService, QuickStandardFromMeasurementHistoryCommand quickStandardFromMeasurementHistoryCommand, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.libraryUiService = libraryUiService;
        this.quickStandardFromMeasurementHistoryCommand = quickStandardFromMeasurementHistoryCommand;
    }

    public override Domain.Constants.ColibriCommandType ColibriCommandType => Domain.Constants.ColibriCommandType.NewMasterStandardFromTemplateFromMeasurementColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(NewMasterStandardFromTemplateFromMeasurementCommandParameters parameters, CancellationToken cancellationToken)
    {
        // parameters.Root is cast with as, so a root that is not a RamphastosViewModel is passed
        // as null. The selection lambda captures parameters and the cancellation token, so the
        // handler can use them when it runs later.
        await libraryUiService.SelectStandardTemplateFromModalLibraryAsync(parameters.Root as ObriLin.Core.RamphastosViewModel,
            (_, e) => OpenElementEventHandlerAsync(e, parameters, cancellationToken), () => { }, cancellationToken);

        return CommandResult.CreateSuccessCommandResult();
    }
    private async Task OpenElementEventHandlerAsync(ElementSelectedEventArgs e, NewMasterStandardFromTemplateFromMeasurementCommandParameters parameters, CancellationToken ct)
    {
        // If there are no elements, or the first element is not an IPreviewSample, the Oid falls
        // back to Guid.Empty, the same value the measurement-only command passes.
        var sampleOid = (e.Elements.FirstOrDefault() as IPreviewSample)?.Oid ?? Guid.Empty;

        // The quick-standard command's result is awaited but neither inspected nor returned.
        await quickStandardFromMeasurementHistoryCommand.ExecuteAsync(
            new QuickStandardFromMeasurementHistoryCommandParameters(parameters.Sample, 
                parameters.Root,
                null,
                sampleOid,
                parameters.OptionCustomProperties, parameters.Sample?.Name),
            ct);
    }
}
