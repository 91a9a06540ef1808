/*
 * Builds the standards grid's column list on each call: the injected sample provider supplies each
 * shared column, and the base class adds the custom property columns for the standard type. The
 * property type lookup is async. It is run on the thread pool, and the call blocks on its result,
 * so callers get a finished list synchronously.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// Column layout for the standards grid: the shared sample columns in the order of the library
/// standard grid, then the standard custom property columns.
/// </summary>
public class StandardGridOptionsProvider : GridOptionsProvider<Standard>
{
    /// <summary>
    /// The shared columns are built by this provider and taken as it returns them, not defined
    /// here.
    /// </summary>
    private readonly AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider;

    public StandardGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider
    ) : base(logger, propertyTypeCache, filterOptionFactory)
    {
        this.abstractSampleGridOptionsProvider = abstractSampleGridOptionsProvider;
    }

    /// <summary>
    /// The collection is new on every call. The column objects in it are whatever the shared
    /// provider hands back.
    /// </summary>
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // The order of these adds is the order of the returned list, so moving a line moves that
        // column.
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetColorPreviewColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetNameColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetLColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetAColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetBColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetCColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetHColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetContrastColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetCreationDateColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetModificationDateColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetSampleLifeCycleStatusNameColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetSampleTypeTypeSafeDisplayNameColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetSampleIdColumn());
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetMemoColumn());

        // Custom property columns always come after the fixed ones; a failed lookup is not caught
        // and comes out of .Result wrapped in an AggregateException.
        columnDefinitions.AddRange(Task.Run(() => GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.STANDARD, "")).Result);

        return columnDefinitions;
    }
}
