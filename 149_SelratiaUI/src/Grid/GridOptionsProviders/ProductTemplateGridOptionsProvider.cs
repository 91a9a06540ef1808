/*
 * Defines the grid columns for ProductTemplate rows and keeps the grid options the base provider
 * builds, since GetGridOptions is not overridden. The four columns are name, id, creation date and
 * modification date; each allows sorting and filtering and hides its column menu.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class ProductTemplateGridOptionsProvider : GridOptionsProvider<ProductTemplate>
    {
        public ProductTemplateGridOptionsProvider(IColibriLoggerSingleton logger,
            IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {

        }



        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions
                = new ImprovedObservableCollection<ColumnDefiniton>();



            // Name carries the only sort setting in this list, an ascending sort with priority 0,
            // so the grid starts out ordered by name.
            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductTemplate.Name), displayName = LiteralsResx.NAME, enableSorting = true, enableColumnMenu = false, enableFiltering = true, sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 } });

            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductTemplate.Id), displayName = LiteralsResx.ID, enableSorting = true, enableColumnMenu = false, enableFiltering = true });

            // Both date columns declare UiGridDataType.Date, so their values are handled as dates
            // rather than text. Their headers come from the Created and MODIFICATION_DATE
            // resources, not from the property names.
            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductTemplate.CreationDate), displayName = LiteralsResx.Created, enableSorting = true, enableColumnMenu = false, enableFiltering = true, DataType = UiGridDataType.Date });

            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductTemplate.ModificationDate), displayName = LiteralsResx.MODIFICATION_DATE, enableSorting = true, enableColumnMenu = false, enableFiltering = true, DataType = UiGridDataType.Date });


            return columnDefinitions;
        }
    }
}
