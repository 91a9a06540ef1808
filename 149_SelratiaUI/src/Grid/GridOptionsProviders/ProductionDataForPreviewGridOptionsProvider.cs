/*
 * Builds the columns for a grid of ProductionDataForPreview rows: a colour swatch first, then
 * name, colorant set, user, total, remark and order number. The base provider's grid options are
 * used unchanged. Apart from the swatch, each column allows sorting and filtering, hides its menu
 * and is typed as a string.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class ProductionDataForPreviewGridOptionsProvider : GridOptionsProvider<ProductionDataForPreview>
    {

        public ProductionDataForPreviewGridOptionsProvider(IColibriLoggerSingleton logger,
            IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {

        }


        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            // A fresh collection is built on every call, and the Add order is the on-screen column
            // order, so the swatch stays leftmost.
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();


            // ColorPreview is drawn by the single-column colour cell template, the same one the
            // recipe correction history grid uses for its previews. The column cannot be sorted,
            // filtered, resized or opened through a menu.
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(ProductionDataForPreview.ColorPreview),
                displayName = LiteralsResx.ColorPreview,
                headerTooltip = LiteralsResx.ColorPreview,
                enableSorting = false,
                enableColumnMenu = false,
                enableFiltering = false,
                enableColumnResizing = false,
                cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCellSingleColumn.html",
            });



            // Name, ColorantSet, User, Total, Remark and OrderNumber each carry an identical
            // ascending sort option with priority 0.
            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataForPreview.Name), displayName = LiteralsResx.NAME, enableSorting = true, enableColumnMenu = false, enableFiltering = true, sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }, DataType = UiGridDataType.String });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(ProductionDataForPreview.ColorantSet),
                displayName = LiteralsResx.COLORANT_SET,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 },
                DataType = UiGridDataType.String
            });


            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(ProductionDataForPreview.User),
                displayName = LiteralsResx.USER,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 },
                DataType = UiGridDataType.String
            });
            // Total is declared with UiGridDataType.String like the text columns, whereas the
            // amount columns in ProductionDataModelGridOptionsProvider use UiGridDataType.Number
            // with a three-decimal filter.
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(ProductionDataForPreview.Total),
                displayName = LiteralsResx.TOTAL,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 },
                DataType = UiGridDataType.String
            });
            // Remark is shown under the Text resource and OrderNumber under NUMBER, so these
            // header labels differ from the property names; both have the same flags as the
            // columns above.
            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataForPreview.Remark), displayName = LiteralsResx.Text, enableSorting = true, enableColumnMenu = false, enableFiltering = true, sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }, DataType = UiGridDataType.String });
            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataForPreview.OrderNumber), displayName = LiteralsResx.NUMBER, enableSorting = true, enableColumnMenu = false, enableFiltering = true, sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }, DataType = UiGridDataType.String });

            return columnDefinitions;
        }


    }
}
