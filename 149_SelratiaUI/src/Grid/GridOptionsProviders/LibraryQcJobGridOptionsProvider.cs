/*
 * Builds the library QC job grid from the job grid's columns, then appends the JOB custom property
 * columns. If that lookup fails, the error is logged and the job grid's columns are still
 * returned.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Domain.DbModelFragments.QualityControl;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class LibraryQcJobGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        JobGridOptionsProvider jobGridOptionsProvider)
    : GridOptionsProvider<LibraryQcJobDto>(logger, propertyTypeCache, filterOptionFactory)
{
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // JobGridOptionsProvider catches failures in its own custom property step, so that step
        // does not throw out of this call.
        var columnDefinitions = jobGridOptionsProvider.GetColumnDefinitions();

        try
        {
            // Blocks on a thread-pool task. .Result rethrows any failure as an AggregateException,
            // which the catch below handles.
            columnDefinitions.AddRange(Task.Run(async () =>
                    await
                        GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.JOB)).Result);
        }
        catch (Exception e)
        {
            // The message and the exception are both logged, and the grid then opens with the job
            // grid's columns only.
            logger.Error(
                $"Failed to load custom property types for library QC job grid. Custom property columns will not be available.",
                e);
        }

        return columnDefinitions;
    }
}
