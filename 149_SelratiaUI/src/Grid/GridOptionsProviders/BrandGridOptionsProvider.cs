/*
 * Builds the brand grid: name, ID, status, description and creation-date columns, followed by
 * columns for the custom property types registered for brands. The custom columns come from the
 * base class's asynchronous lookup, which runs on the thread pool and is waited on synchronously.
 * Any exception from that lookup is logged, and the five built-in columns are returned alone. The
 * Name column carries the initial ascending sort.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Ui.Grid.GridOptionsProviders;
public class BrandGridOptionsProvider : GridOptionsProvider<BrandUiModel>
{
    public BrandGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory
    )
        : base(logger, propertyTypeCache, filterOptionFactory) { }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // The Status column binds the nested path Status.DisplayName, built from nameof plus a
        // literal suffix, and takes its filter options from filterOptionFactory.
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
        {
            new()
            {
                // nameof ties each column name to a BrandUiModel property, so renaming that
                // property updates the binding at compile time.
                name = nameof(BrandUiModel.Name),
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
                name = nameof(BrandUiModel.Id),
                displayName = LiteralsResx.ID,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },
            new()
            {
                name = $"{nameof(BrandUiModel.Status)}.DisplayName",
                displayName = LiteralsResx.Status,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                filter = filterOptionFactory.CreateFilterOptionForBrandStatus(),
            },
            new()
            {
                name = nameof(BrandUiModel.Description),
                displayName = LiteralsResx.DESCRIPTION,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },
            new()
            {
                name = nameof(BrandUiModel.CreationDate),
                displayName = LiteralsResx.Created,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date,
            },
        };

        try
        {
            // Result blocks until the lookup finishes. Task.Run keeps the awaited work off the
            // caller's synchronization context during that wait.
            columnDefinitions.AddRange(
                System.Threading.Tasks.Task.Run(() =>
                        GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.BRAND)
                    )
                    .Result
            );
        }
        catch (System.Exception ex)
        {
            // Logging instead of rethrowing lets the method still return the built-in columns when
            // the custom property lookup fails.
            logger.Error(
                "Failed to load custom property types for brand grid. Custom property columns will not be available.",
                ex
            );
        }

        return columnDefinitions;
    }
}
