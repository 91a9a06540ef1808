/*
 * Builds the column list for a grid of Standard rows. Nine fixed columns come ready-made from the
 * injected AbstractSampleGridOptionsProvider. The base class looks up the custom property columns
 * for the catalog, and they are appended after the fixed ones. The whole list is built again on
 * each call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class CatalogGridOptionsProvider : GridOptionsProvider<Standard>
{
    /// <summary>
    /// Supplies every fixed column definition in this grid, so changing one of its builders changes
    /// the matching column here as well.
    /// </summary>
    private readonly AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider;

    public CatalogGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider
    ) : base(logger, propertyTypeCache, filterOptionFactory)
    {
        this.abstractSampleGridOptionsProvider = abstractSampleGridOptionsProvider;
    }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // The order of these Add calls fixes the order of the columns in the returned collection.
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetColorPreviewColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetNameColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetLColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetAColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetBColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetCreationDateColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetModificationDateColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetSampleLifeCycleStatusNameColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetSampleTypeTypeSafeDisplayNameColumn());
        // Task.Run moves the asynchronous property-type lookup onto a thread-pool thread, and
        // .Result blocks until it finishes, so this method stays synchronous. If the lookup fails,
        // the error surfaces here wrapped in an AggregateException. Custom property columns always
        // follow the nine fixed ones.
        columnDefinitions.AddRange(Task.Run(()=>GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.CATALOG, "")).Result);

        return columnDefinitions;
    }
}
