/*
 * Builds the column list for a grid of ColorQuality jobs. A pass/fail indicator and a color swatch
 * come first, then the name, id, memo, two date, job type, status, user and sequence columns. The
 * custom property columns for color quality jobs come last. The two leading columns are drawn
 * through HTML cell templates with capped widths and no filtering or resizing. Name holds the only
 * initial sort, and the user and sequence columns are defined but hidden.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class ColorQualityGridOptionsProvider : GridOptionsProvider<ColorQuality>
{
    public ColorQualityGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(
        logger, propertyTypeCache, filterOptionFactory)
    {
    }

    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

        // Bound to PassedIndex but drawn through its own cell template. With resizing off and
        // maxWidth 16, it stays a narrow indicator. Sorting stays enabled, so rows can still be
        // ordered by their passed or failed value.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.PassedIndex),
            displayName = LiteralsResx.PassedFailed,
            headerTooltip = LiteralsResx.PassedFailed,
            enableSorting = true,
            enableColumnMenu = false,
            cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorQualityPassedCell.html",
            maxWidth = 16,
            enableFiltering = false,
            enableColumnResizing = false
        });
        // The swatch column has sorting and filtering turned off. It is capped at 31 wide and
        // cannot be resized, so ColorPreview is used only through the color cell template.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.ColorPreview),
            displayName = LiteralsResx.ColorPreview,
            headerTooltip = LiteralsResx.ColorPreview,
            enableSorting = false,
            enableColumnMenu = false,
            cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
            maxWidth = 31,
            enableFiltering = false,
            enableColumnResizing = false
        });
        // The ascending direction at priority 0 makes Name the initial sort of this grid; no other
        // column here sets a sort.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.Name),
            displayName = LiteralsResx.NAME,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.BusinessId),
            displayName = LiteralsResx.ID,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.Memo),
            displayName = LiteralsResx.MEMO,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true
        });
        // Both date columns pair the Date data type with DateTimeSorting. The ColorantSet grid
        // sets only the data type on its own date columns.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.CreationDate),
            displayName = LiteralsResx.Created,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            DataType = UiGridDataType.Date,
            SortingAlgorithmType = UiGridSortingAlgorithmType.DateTimeSorting
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.ModificationDate),
            displayName = LiteralsResx.MODIFICATION_DATE,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            DataType = UiGridDataType.Date,
            SortingAlgorithmType = UiGridSortingAlgorithmType.DateTimeSorting
        });
        // The job type value is rendered by a dedicated cell template instead of being shown as
        // its raw value, while sorting and filtering stay enabled.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.JobTypeEnum),
            displayName = LiteralsResx.Type,
            enableSorting = true,
            enableColumnMenu = false,
            cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorQualityJobTypeCell.html",
            enableFiltering = true
        });
        // The column name becomes the dotted path "CurrentStatusAsType.DisplayName", which binds
        // the column to the status's display name rather than to the status object. Its filter is
        // the job-status option built by the filterOptionFactory that the base class keeps from
        // the constructor.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.CurrentStatusAsType) + ".DisplayName",
            displayName = LiteralsResx.JOB_STATUS,
            headerTooltip = LiteralsResx.JOB_STATUS,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            filter = filterOptionFactory.CreateFilterOptionForJobStatus()
        });
        // Hidden at the start through visible = false, yet still sortable and filterable; the
        // sequence column below is set up the same way.
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.ColibriUser),
            displayName = LiteralsResx.USER,
            headerTooltip = LiteralsResx.USER,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            visible = false
        });
        columnDefinitions.Add(new ColumnDefiniton
        {
            name = nameof(ColorQuality.LastSequenceNumber),
            displayName = LiteralsResx.SEQUENCE,
            headerTooltip = LiteralsResx.SEQUENCE,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            visible = false
        });
        // The custom property columns for color quality jobs come from blocking on the base
        // class's asynchronous lookup and are appended after all the fixed columns. Each call to
        // this method repeats the lookup.
        columnDefinitions.AddRange(Task.Run(() => GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.ColorQualityJob, ""))
            .Result);

        return columnDefinitions;
    }

}
