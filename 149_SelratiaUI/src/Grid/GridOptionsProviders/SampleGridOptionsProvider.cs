/*
 * Assembles the column list for a grid of Sample rows from column factory methods on an injected
 * AbstractSampleGridOptionsProvider. It then appends columns for the SAMPLE custom property types.
 * The order of the Add calls sets the order of columns in the collection. Here the custom property
 * lookup has no try block, so a failure propagates to the caller.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class SampleGridOptionsProvider : GridOptionsProvider<Sample>
{
    /// <summary>
    /// Supplies every fixed column; it is assigned once in the constructor and not replaced.
    /// </summary>
    private readonly AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider;

    public SampleGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory,
                                     AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider) : base(logger, propertyTypeCache, filterOptionFactory)
    {
        this.abstractSampleGridOptionsProvider = abstractSampleGridOptionsProvider;
    }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // Thirteen fixed columns are added one at a time, starting with the swatch and the name.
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
        columnDefinitions.Add(abstractSampleGridOptionsProvider.GetMemoColumn());

        // Uses the same blocking Task.Run(...).Result call as the result grid, with SAMPLE as the
        // first argument and an empty second argument. Without a catch, a failed lookup leaves the
        // method as an AggregateException and no collection is returned.
        columnDefinitions.AddRange(Task.Run(() => this.GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.SAMPLE, "")).Result);

        return columnDefinitions;
    }
}
