/*
 * Builds the columns of a job template grid. Its rows are JobBase like the job grid, but the
 * pass/fail and memo columns are left out: seven fixed columns come first, followed by the job
 * custom property columns. Those custom columns are loaded by blocking on the inherited async
 * lookup. No exception handling wraps that call, so a failure there reaches the caller of
 * GetColumnDefinitions instead of producing a shorter list.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class JobTemplateGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory)
    : GridOptionsProvider<JobBase>(logger, propertyTypeCache, filterOptionFactory)
{
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // Rows open sorted ascending by Name. The status column takes its filter from
        // filterOptionFactory, just as in the job grid.
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
        {
            new()
            {
                // The swatch is capped at 31 wide, with sorting, filtering and resizing off, and
                // uses the same colour cell template as the job grid.
                name = $"{nameof(JobBase.ColorPreview)}",
                displayName = $"{LiteralsResx.ColorPreview}",
                headerTooltip = $"{LiteralsResx.ColorPreview}",
                enableSorting = false,
                enableColumnMenu = false,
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
        };

        // Task.Run with .Result waits on a thread-pool thread for the CustomPropertiesType.JOB
        // columns and appends them after the status column. A failure leaves .Result as an
        // AggregateException.
        columnDefinitions.AddRange(
            Task.Run(async () =>
                    await
                        GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.JOB))
                .Result);

        // When the method returns, the list holds the seven fixed columns followed by every custom
        // property column that was returned.
        return columnDefinitions;
    }
}
