/*
 * Creates a master standard from a measured sample by forwarding to the
 * quick-standard-from-measurement-history command. The parameters class carries the host view
 * model, the sample and a dictionary of option custom properties. OnExecuteAsync maps them into
 * that command's own parameters without a template and returns its task directly, so both the
 * result and any exception come from that command.
 */
using System;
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
using ObriLin.Core;

namespace Selratia.Ui.Commands;

/// <summary>
/// Holds three values that are set once in the constructor and exposed through getter-only
/// properties. None of them is checked for null here.
/// </summary>
public class NewMasterStandardFromMeasurementCommandParameters
{
    public NewMasterStandardFromMeasurementCommandParameters(IModalStackProviderAndMainViewModel root, AbstractSample sample, 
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
public class NewMasterStandardFromMeasurementCommand : BaseCommandAsyncWithBaseResult<NewMasterStandardFromMeasurementCommandParameters>, INewMasterStandardFromMeasurementCommand {
    private readonly QuickStandardFromMeasurementHistoryCommand quickStandardFromMeasurementHistoryCommand;

    public NewMasterStandardFromMeasurementCommand(IColibriLoggerSingleton logger, QuickStandardFromMeasurementHistoryCommand quickStandardFromMeasurementHistoryCommand, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.quickStandardFromMeasurementHistoryCommand = quickStandardFromMeasurementHistoryCommand;
    }

    public override Domain.Constants.ColibriCommandType ColibriCommandType => Domain.Constants.ColibriCommandType.NewMasterStandardFromMeasurementColibriCommand;

    protected override Task<ICommandResultBase> OnExecuteAsync(NewMasterStandardFromMeasurementCommandParameters parameters, CancellationToken cancellationToken)
    {
        // Guid.Empty is passed where the template-based variant passes the selected template's
        // Oid, and the third argument is null. The sample's name is passed last;
        // parameters.Sample?.Name yields null rather than throwing when Sample is null.
        return quickStandardFromMeasurementHistoryCommand.ExecuteAsync(
            new QuickStandardFromMeasurementHistoryCommandParameters(parameters.Sample, 
                parameters.Root,
                null,
                Guid.Empty,
                parameters.OptionCustomProperties, parameters.Sample?.Name),
            cancellationToken);
    }
}
