/*
 * Defines the columns of a grid of JobRecipeIngredient rows, which open sorted ascending by
 * Sequence, plus a footer row that totals the gravimetric amount. The footer is split across two
 * columns. The first column's footer template prints the TOTAL label, and the amount column sums
 * its values and hides the aggregation's own label so the label does not appear twice. Every
 * column can be sorted, but none can be filtered.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class JobRecipeIngredientGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory)
    : GridOptionsProvider<JobRecipeIngredient>(logger, propertyTypeCache, filterOptionFactory)
{
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // The amount column uses NumberFilter(3) for both its cells and its footer, so rows and
        // total are formatted the same way. With Sum aggregation, rows of 1.5 and 2.25 give a
        // footer value of 3.75 before formatting.
        return new()
        {
            new()
            {
                // This swatch uses the single-column colour template rather than the colorCell
                // template used in the job grids. footerCellTemplate is raw HTML with the
                // localized TOTAL text inserted when the definition is built.
                name = $"{nameof(JobRecipeIngredient.ColorPreview)}",
                displayName = $"{LiteralsResx.ColorPreview}",
                headerTooltip = $"{LiteralsResx.ColorPreview}",
                enableSorting = false,
                enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCellSingleColumn.html",
                maxWidth = 31,
                enableFiltering = false,
                footerCellTemplate = $"<div class=\"ui-grid-cell-contents\">{LiteralsResx.TOTAL}</div>",
                enableColumnResizing = false
            },
            new()
            {
                name = $"{nameof(JobRecipeIngredient.Sequence)}",
                displayName = $"{LiteralsResx.SEQUENCE}",
                headerTooltip = $"{LiteralsResx.SEQUENCE}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = false,
                maxWidth = 50,
                sort = new()
                {
                    SortDirection = SortOptions.Direction.Ascending,
                    priority = 0,
                }
            },
            new()
            {
                name = $"{nameof(JobRecipeIngredient.IngredientName)}",
                displayName = $"{LiteralsResx.NAME}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = false,
            },
            new()
            {
                name = $"{nameof(JobRecipeIngredient.GravimetricContent)}",
                displayName = $"{LiteralsResx.AMOUNT}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = false,
                DataType = UiGridDataType.Number,
                cellFilter = UiGridConstants.NumberFilter(3),
                footerCellFilter = UiGridConstants.NumberFilter(3),
                aggregationType = UiGridConstants.AggregationTypes.Sum,
                aggregationHideLabel = true,
            },
        };
    }
}
