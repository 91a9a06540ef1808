/*
 * Describes the four columns of a grid of SolidRecipe lines: a colour swatch, the sequence, the
 * ingredient name and the concentration. GetColumnDefinitions builds them inline, in display
 * order, on every call. The swatch and concentration columns work together in the footer row: the
 * swatch footer shows the total label, and the concentration column puts the summed value beside
 * it.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// Columns for the recipe lines of a sample, sorted by sequence with the summed concentration in
/// the footer.
/// </summary>
public class SolidRecipeGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory)
    : GridOptionsProvider<SolidRecipe>(logger, propertyTypeCache, filterOptionFactory)
{
    /// <summary>
    /// Filtering is off on every column here, so the grid offers sorting only.
    /// </summary>
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // The colour column's footer holds the TOTAL label, so the concentration column hides its
        // own aggregation label.
        return new()
        {
            new()
            {
                // The swatch column has a fixed maximum width of 31, with sorting, filtering and
                // resizing off. The Sequence column that follows carries the only preset sort,
                // ascending at priority 0, so rows start out ordered by sequence and a user sort
                // on another column takes over. Concentration is a Number column whose cells and
                // footer both use NumberFilter(3), so the row values and the Sum total show the
                // same precision.
                name = $"{nameof(SolidRecipe.ColorPreview)}",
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
                name = $"{nameof(SolidRecipe.Sequence)}",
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
                name = $"{nameof(SolidRecipe.IngredientName)}",
                displayName = $"{LiteralsResx.NAME}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = false,
            },
            new()
            {
                name = $"{nameof(SolidRecipe.Concentration)}",
                displayName = $"{LiteralsResx.CONCENTRATION}",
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
