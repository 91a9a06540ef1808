/*
 * Builds the five columns of a grid of ColorQualityReportTemplate rows: name, page size,
 * orientation, creation date and modification date. Every column can be sorted and filtered, and
 * none has a column menu. No custom property lookup is done, unlike the catalog and color quality
 * providers. The list is therefore fixed, and only its localized header texts vary.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Domain.Constants;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class ColorQualityReportTemplateGridOptionsProvider : GridOptionsProvider<ColorQualityReportTemplate>
    {
        public ColorQualityReportTemplateGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache,
            FilterOptionFactory filterOptionFactory) : base(
            logger, propertyTypeCache, filterOptionFactory)
        {
        }

        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

            // Name is the only column with a sort, ascending at priority 0, so the grid starts
            // ordered by template name.
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(ColorQualityReportTemplate.Name),
                displayName = LiteralsResx.NAME,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }
            });
            // Page size and orientation bind to the template's string properties PageSizeString
            // and OrientationString, so these columns sort and filter on those string values.
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(ColorQualityReportTemplate.PageSizeString),
                displayName = LiteralsResx.PageSize,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true
            });
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(ColorQualityReportTemplate.OrientationString),
                displayName = LiteralsResx.Orientation,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true
            });
            // The two date columns set the Date data type together with DateTimeSorting, as the
            // ColorQuality grid does for the same two fields.
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(ColorQualityReportTemplate.CreationDate),
                displayName = LiteralsResx.Created,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date,
                SortingAlgorithmType = UiGridSortingAlgorithmType.DateTimeSorting
            });
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(ColorQualityReportTemplate.ModificationDate),
                displayName = LiteralsResx.MODIFICATION_DATE,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date,
                SortingAlgorithmType = UiGridSortingAlgorithmType.DateTimeSorting
            });

            return columnDefinitions;
        }

    }
}
