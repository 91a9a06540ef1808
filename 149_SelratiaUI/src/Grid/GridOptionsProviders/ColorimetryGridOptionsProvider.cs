/*
 * Builds the six columns of a grid of ColorimetryRowModel rows: parameter, target, sample, sample
 * delta, predicted and predicted delta. No column can be sorted, none sets a sort, and none has a
 * column menu, so the rows keep the order in which they are supplied. None of the columns sets a
 * filtering option.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Widgets.Colorimetry.App;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class ColorimetryGridOptionsProvider : GridOptionsProvider<ColorimetryRowModel>
{
    public ColorimetryGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(
        logger, propertyTypeCache, filterOptionFactory)
    {
    }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // Parameter is the only column without a cell filter, so its value is displayed exactly as
        // it comes.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorimetryRowModel.Parameter),
            displayName = LiteralsResx.PARAMETER,
            enableSorting = false,
            enableColumnMenu = false
        });
        // Each value column applies the shared DefaultDecimalNumberUiGridCellFilterFormat, which
        // keeps target, sample, predicted and both delta columns in one number format. Changing
        // that constant changes all five columns at once.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorimetryRowModel.Target),
            displayName = LiteralsResx.TARGET,
            enableSorting = false,
            enableColumnMenu = false,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorimetryRowModel.Sample),
            displayName = LiteralsResx.SAMPLE,
            enableSorting = false,
            enableColumnMenu = false,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorimetryRowModel.SampleDelta),
            displayName = LiteralsResx.SampleDelta,
            enableSorting = false,
            enableColumnMenu = false,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorimetryRowModel.Predicted),
            displayName = LiteralsResx.Predicted2,
            enableSorting = false,
            enableColumnMenu = false,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorimetryRowModel.PredictedDelta),
            displayName = LiteralsResx.PredictedDelta,
            enableSorting = false,
            enableColumnMenu = false,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
        });

        return columnDefinitions;
    }
}
