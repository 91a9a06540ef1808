/*
 * Builds the can data grid: a name column with the initial ascending sort, three numeric amount
 * columns, then columns for the custom property types registered under CANDATA. The custom columns
 * are fetched by blocking on the base class's asynchronous lookup through Task.Run. If that lookup
 * fails, the error is logged and only the four built-in columns are returned.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Ui.Grid.GridOptionsProviders;
public class CanDataGridOptionsProvider : GridOptionsProvider<CanData>
{
    public CanDataGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory
    )
        : base(logger, propertyTypeCache, filterOptionFactory) { }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
        {
            new()
            {
                // The labels do not mirror the property names: MinimumAmount is shown as Nominal,
                // and TotalAmount as MaxCapacity. All three amount columns are typed Number.
                name = nameof(CanData.Name),
                displayName = LiteralsResx.NAME,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                sort = new SortOptions
                {
                    SortDirection = SortOptions.Direction.Ascending,
                    priority = 0,
                },
            },
            new()
            {
                name = nameof(CanData.PrefilledAmount),
                displayName = LiteralsResx.CAN_PREFILLED_AMOUNT,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Number,
            },
            new()
            {
                name = nameof(CanData.MinimumAmount),
                displayName = LiteralsResx.Nominal,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Number,
            },
            new()
            {
                name = nameof(CanData.TotalAmount),
                displayName = LiteralsResx.MaxCapacity,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Number,
            },
        };

        try
        {
            // Custom columns are appended last so they follow the fixed ones. A failure inside the
            // task reaches the catch as an exception raised by Result.
            columnDefinitions.AddRange(
                System.Threading.Tasks.Task.Run(() =>
                        GetColumnDefinitionListForPropertyTypesAsync(
                            CustomPropertiesType.CANDATA
                        )
                    )
                    .Result
            );
        }
        catch (System.Exception ex)
        {
            // The exception is logged rather than rethrown, so the method still returns the
            // built-in columns when property types cannot be loaded.
            logger.Error(
                "Failed to load custom property types for can data grid. Custom property columns will not be available.",
                ex
            );
        }

        return columnDefinitions;
    }
}
