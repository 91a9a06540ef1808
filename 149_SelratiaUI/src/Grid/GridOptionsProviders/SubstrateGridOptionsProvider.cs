/*
 * Builds the substrate grid columns from two sources. The first is the shared sample columns,
 * borrowed from an injected AbstractSampleGridOptionsProvider. The second is the columns that the
 * inherited async lookup generates from the SUBSTRATE custom property types. GetColumnDefinitions
 * itself is synchronous, so it waits for that lookup to finish before returning the combined list.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// Column layout for the substrates grid: the shared sample columns followed by the substrate
/// custom property columns.
/// </summary>
public class SubstrateGridOptionsProvider : GridOptionsProvider<Substrate>
{
    /// <summary>
    /// Source of the standard sample columns; this class only picks them and sets their order.
    /// </summary>
    private readonly AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider;

    public SubstrateGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider
    ) : base(logger, propertyTypeCache, filterOptionFactory)
    {
        this.abstractSampleGridOptionsProvider = abstractSampleGridOptionsProvider;
    }

    /// <summary>
    /// The order of the adds is the left-to-right column order in the grid.
    /// </summary>
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // A new collection on each call, so callers may change it without affecting later calls.
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetColorPreviewColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetNameColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetLColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetAColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetBColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetCColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetHColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetCreationDateColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetModificationDateColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetSampleLifeCycleStatusNameColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetMemoColumn());

        // The custom property columns always come after the fixed ones. Task.Run starts the async
        // lookup on the thread pool, and .Result blocks until it completes; if the lookup throws,
        // the exception reaches the caller wrapped in an AggregateException.
        columnDefinitions.AddRange(Task.Run(() => GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.SUBSTRATE, "")).Result);

        return columnDefinitions;
    }
}
