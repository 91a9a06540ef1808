/*
 * Produces the column list for ProductionDataModel rows. Six fixed columns cover the name, the
 * amounts, the can counts and the production date, and columns for custom properties of the
 * production data type follow them. Each fixed column sorts and filters with its menu hidden, and
 * the grid options come unchanged from the base provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.ImportExportTools.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Library.Models;
using ColumnDefiniton = Selratia.Ui.Grid.uiGrid.ColumnDefiniton;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class ProductionDataModelGridOptionsProvider : GridOptionsProvider<ProductionDataModel>
    {





        public ProductionDataModelGridOptionsProvider(IColibriLoggerSingleton logger,
            IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {

        }





        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataModel.Name), displayName = LiteralsResx.NAME, enableSorting = true, enableColumnMenu = false, enableFiltering = true, sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 } });

            // The two amount columns use Angular's number filter with 3 fraction digits, so for
            // example 2.5 is shown as 2.500, and they are typed Number.
            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataModel.TotalAmount), displayName = LiteralsResx.TOTAL_AMOUNT, enableSorting = true, enableColumnMenu = false, enableFiltering = true, cellFilter = "number: 3", DataType = UiGridDataType.Number });


            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataModel.CanAmount), displayName = LiteralsResx.CanAmount, enableSorting = true, enableColumnMenu = false, enableFiltering = true, cellFilter = "number: 3", DataType = UiGridDataType.Number });





            // The can-count columns are typed Number but set no cellFilter, unlike the amount
            // columns above.
            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataModel.NumberOfCans), displayName = LiteralsResx.NUMBER_OF_CANS, enableSorting = true, enableColumnMenu = false, enableFiltering = true, DataType = UiGridDataType.Number });

            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataModel.NumberProducedCans), displayName = LiteralsResx.NumberOfProducedCans, enableSorting = true, enableColumnMenu = false, enableFiltering = true, DataType = UiGridDataType.Number });

            columnDefinitions.Add(new ColumnDefiniton() { name = nameof(ProductionDataModel.ProducedDate), displayName = LiteralsResx.ProducedDate, enableSorting = true, enableColumnMenu = false, enableFiltering = true, DataType = UiGridDataType.Date });



            // Task.Run moves the async lookup onto the thread pool and .Result blocks until it
            // finishes, so this synchronous override can still include its columns; a failing
            // lookup surfaces here as an AggregateException. The returned columns are appended
            // after the six fixed ones, so custom property columns always come last.
            columnDefinitions.AddRange(Task.Run(async () => await GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.PRODUCTIONDATA, "")).Result);

            return columnDefinitions;
        }


    }
}
