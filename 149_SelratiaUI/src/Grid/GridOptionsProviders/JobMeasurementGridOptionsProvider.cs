/*
 * Defines the seven fixed columns of a grid of JobMeasurement rows: a colour swatch, the
 * standard's name, the measurement name, the creation and modification dates, the classification
 * type and the conditions text. No custom property columns are added, so the property type cache
 * is only handed on to the base class. Rows open sorted ascending by Name, which is the only
 * column with an initial sort.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class JobMeasurementGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory)
    : GridOptionsProvider<JobMeasurement>(logger, propertyTypeCache, filterOptionFactory)
{
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // A new collection is built on every call, so a caller can add to the result without
        // touching any other grid's list. Dotted names bind to a nested property. Because nameof
        // yields only the last segment, each path is joined from two nameof calls: "ColorStandard"
        // + "." + "Name" gives ColorStandard.Name.
        return new()
        {
            new()
            {
                // The swatch binds to TemporaryColorPreview and uses the same colour cell template
                // as the job grids. It is capped at 31 wide, with sorting, filtering and resizing
                // all off.
                name = $"{nameof(JobMeasurement.TemporaryColorPreview)}",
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
                name = $"{nameof(JobMeasurement.ColorStandard)}.{nameof(JobMeasurement.ColorStandard.Name)}",
                displayName = $"{CustomizedLiterals.Standard}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },

            new()
            {
                name = $"{nameof(JobMeasurement.Name)}",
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
                name = $"{nameof(JobMeasurement.CreationDate)}",
                displayName = $"{LiteralsResx.Created}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date,
            },
            new()
            {
                name = $"{nameof(JobMeasurement.ModificationDate)}",
                displayName = $"{LiteralsResx.MODIFICATION_DATE}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date,
            },
            new()
            {
                name = $"{nameof(JobMeasurement.ClassificationType)}.{nameof(MeasurementClassificationType.DisplayName)}",
                displayName = $"{LiteralsResx.Type}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },
            new()
            {
                name = $"{nameof(JobMeasurement.TransientFactsConditionDisplayString)}",
                displayName = $"{LiteralsResx.Conditions}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            }
        };
    }
}
