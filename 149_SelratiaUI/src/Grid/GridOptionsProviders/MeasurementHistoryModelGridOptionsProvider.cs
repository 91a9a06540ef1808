/*
 * Configures a grid of measurement history entries, each with a colour swatch, a name and a
 * timestamp. GetGridOptions builds the options directly from GetColumnDefinitions instead of
 * calling the base GetGridOptions, and enables selection of several rows. User sorting is off on
 * every column. The date column carries an initial descending sort.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class MeasurementHistoryModelGridOptionsProvider : GridOptionsProvider<MeasurementHistoryModel>
    {
        public MeasurementHistoryModelGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache,
            filterOptionFactory)
        { }

        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions =
                new ImprovedObservableCollection<ColumnDefiniton>();

            // Uses the colorCell.html template rather than the single-column one. It is capped at
            // a width of 31 and cannot be resized.
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(MeasurementHistoryModel.ColorPreview),
                displayName = LiteralsResx.ColorPreview,
                headerTooltip = LiteralsResx.ColorPreview,
                enableSorting = false,
                enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
                maxWidth = 31,
                enableColumnResizing = false
            });

            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(MeasurementHistoryModel.Name),
                displayName = LiteralsResx.NAME,
                enableSorting = false,
                enableColumnMenu = false
            });


            // A descending sort on DateTime with priority 0 makes the date the primary order, so
            // the newest entries come first.
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = nameof(MeasurementHistoryModel.DateTime),
                displayName = LiteralsResx.DateTime,
                enableSorting = false,
                enableColumnMenu = false,
                DataType = UiGridDataType.Date, 
                sort = new SortOptions
                {
                    SortDirection = SortOptions.Direction.Descending,
                    priority = 0
                }
            });

            return columnDefinitions;
        }

        public override GridOptions<MeasurementHistoryModel> GetGridOptions(ImprovedObservableCollection<MeasurementHistoryModel> data = null)
        {
            // Null data is replaced by an empty collection so that GridOptions always receives a
            // collection.
            if (data == null)
            {
                data = new ImprovedObservableCollection<MeasurementHistoryModel>();
            }
            // The options are constructed here, not taken from the base, so every flag the grid
            // relies on is set explicitly. With noUnselect true, clicking a selected row does not
            // deselect it. With modifierKeysToMultiSelect, adding rows to the selection needs a
            // modifier key. excessRows is set to 30.
            return new GridOptions<MeasurementHistoryModel>(GetColumnDefinitions(), data)
            {
                enableGridMenu = false,
                enableExpandable = false,
                flatEntityAccess = true,
                fastWatch = true,
                excessRows = 30,
                enableColumnResizing = false,
                enableRowHeaderSelection = false,
                enableRowSelection = true,
                noUnselect = true,
                multiSelect = true,
                enableFiltering = false,
                enableSelectAll = true,
                modifierKeysToMultiSelect = true
            };
        }
    }
}
