/*
 * Builds the column layout for a grid of JobBase rows. It starts with nine fixed columns, then
 * adds columns for the job custom property types, which come from the inherited
 * GetColumnDefinitionListForPropertyTypesAsync. GetColumnDefinitions is synchronous, so that async
 * lookup runs on the thread pool and the caller blocks until it finishes. If the lookup fails, the
 * error is logged and only the fixed columns are returned. LibraryQcJobGridOptionsProvider takes
 * the result of this method as the start of its own list.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// The injected filterOptionFactory is passed to the base class and is also used directly below to
/// build the filter for the status column.
/// </summary>
public class JobGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory)
    : GridOptionsProvider<JobBase>(logger, propertyTypeCache, filterOptionFactory)
{
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // The order of items here is the left-to-right column order. Each name is the property
        // path a cell binds to, built with nameof so it follows renames in JobBase. Only Name has
        // an initial sort, so rows open sorted ascending by name.
        ImprovedObservableCollection<ColumnDefiniton> columnDefinitions =
        [
            new()
            {
                // The pass/fail column is fixed at 16 wide. Resizing, filtering and the column
                // menu are off, but the column can still be sorted.
                name = $"{nameof(JobBase.Passed)}",
                displayName = $"{LiteralsResx.PassedFailed}",
                enableSorting = true,
                enableColumnMenu = false,
                maxWidth = 16,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/passedBorderFailedCell.html",
                enableFiltering = false,
                enableColumnResizing = false
            },
            new()
            {
                name = $"{nameof(JobBase.ColorPreview)}",
                displayName = $"{LiteralsResx.ColorPreview}",
                headerTooltip = $"{LiteralsResx.ColorPreview}",
                enableSorting = false, enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
                maxWidth = 31,
                enableFiltering = false,
                enableColumnResizing = false
            },
            new()
            {
                name = $"{nameof(JobBase.Name)}",
                displayName = $"{LiteralsResx.NAME}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                sort = new()
                {
                    SortDirection = SortOptions.Direction.Ascending,
                    priority = 0,
                }
            },
            new()
            {
                name = $"{nameof(JobBase.Id)}",
                displayName = $"{LiteralsResx.ID}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },
            new()
            {
                name = $"{nameof(JobBase.ColibriUser)}",
                displayName = $"{LiteralsResx.USER}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },
            new()
            {
                name = $"{nameof(JobBase.CreationDate)}",
                displayName = $"{LiteralsResx.Created}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date,
            },
            new()
            {
                name = $"{nameof(JobBase.ModificationDate)}",
                displayName = $"{LiteralsResx.MODIFICATION_DATE}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date,
            },
            new()
            {
                name = $"{nameof(JobBase.LifeCycleStatus)}.{nameof(JobBase.LifeCycleStatus.Name)}",
                displayName = $"{LiteralsResx.Status}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                filter = filterOptionFactory.CreateFilterOptionForStatus()
            },
            new()
            {
                name = $"{nameof(JobBase.Memo)}",
                displayName = $"{LiteralsResx.MEMO}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },
        ];

        // Custom property columns are optional here. Any exception thrown while loading them is
        // caught, so the grid still opens with the nine fixed columns from Passed through Memo.
        try
        {
            // Task.Run moves the async lookup onto a thread-pool thread, and .Result blocks until
            // it completes. A failure comes out of .Result as an AggregateException. The returned
            // columns are appended after Memo, in the order they are returned.
            columnDefinitions.AddRange(
                Task.Run(async () =>
                        await
                            GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.JOB))
                    .Result);
        }
        catch (Exception e)
        {
            // The exception is logged as the second argument, so its details stay with the message
            // while execution goes on.
            logger.Error(
                $"Failed to load custom property types for job grid. Custom property columns will not be available.",
                e);
        }

        // The result holds the fixed columns plus whatever custom property columns loaded. When
        // the lookup failed, it holds the fixed columns only.
        return columnDefinitions;
    }
}
