using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Widgets.SpectrumConditions;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// Read-only comparison table of the spectrum conditions of target, substrate, sample and
/// prediction per parameter.
/// </summary>
public class SpectrumConditionsGridOptionsProvider : GridOptionsProvider<SpectrumConditionsRowModel>
{
    public SpectrumConditionsGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(
        logger, propertyTypeCache, filterOptionFactory)
    {
    }

    /// <summary>
    /// Sorting and the column menu are off for every column, so the rows stay in the order the
    /// model supplies them. The values are texts, so no column gets a number cell filter.
    /// </summary>
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(SpectrumConditionsRowModel.Parameter),
            displayName = LiteralsResx.PARAMETER,
            enableSorting = false,
            enableColumnMenu = false
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(SpectrumConditionsRowModel.Target),
            displayName = LiteralsResx.TARGET,
            enableSorting = false,
            enableColumnMenu = false
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(SpectrumConditionsRowModel.Substrate),
            displayName = LiteralsResx.SUBSTRATE,
            enableSorting = false,
            enableColumnMenu = false
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(SpectrumConditionsRowModel.Sample),
            displayName = LiteralsResx.SAMPLE,
            enableSorting = false,
            enableColumnMenu = false
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(SpectrumConditionsRowModel.Predicted),
            displayName = LiteralsResx.Predicted2,
            enableSorting = false,
            enableColumnMenu = false
        });

        return columnDefinitions;
    }
}
