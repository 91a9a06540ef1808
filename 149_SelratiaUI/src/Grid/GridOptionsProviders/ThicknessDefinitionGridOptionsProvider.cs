/*
 * Supplies the ui-grid configuration for lists of ThicknessDefinition entities.
 * GetColumnDefinitions builds the column set, and GetGridOptions wraps those columns together with
 * the row data and fixed behaviour settings. Each call builds new objects, so a caller can change
 * what it gets back without affecting grids built later.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class ThicknessDefinitionGridOptionsProvider : GridOptionsProvider<ThicknessDefinition>
    {
        public ThicknessDefinitionGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {
        }

        /// <summary>
        /// Builds a new column list on every call, in display order. Column names are property
        /// paths on ThicknessDefinition, including nested paths such as AniloxRoller.Name. Only
        /// Name, Id and RelativeThicknessInPercent allow sorting, while every column allows
        /// filtering.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            var listOfColumnDefs = new ImprovedObservableCollection<ColumnDefiniton>();

            listOfColumnDefs.Add(new ColumnDefiniton() { name = "Name", displayName = LiteralsResx.NAME, enableSorting = true, enableFiltering = true });
            // Hidden by default, yet the column can still be sorted and filtered.
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "Id", displayName = LiteralsResx.ID, enableSorting = true, visible = false, enableFiltering = true });
            // The header is the localized thickness label with a " [%]" suffix, and the values are
            // formatted through the shared decimal cell filter.
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "RelativeThicknessInPercent", displayName = LiteralsResx.THICKNESS + " [%]", enableSorting = true, enableFiltering = true, cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat });
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "SpeedDisplayString", displayName = LiteralsResx.Speed, enableSorting = false, enableFiltering = true });
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "PrintProcess.DisplayName", displayName = LiteralsResx.PrintProcess, enableSorting = false, visible = false, enableFiltering = true });
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "AniloxRoller.Name", displayName = LiteralsResx.AniloxRollerName, enableSorting = false, enableFiltering = true });
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "AniloxRoller.Id", displayName = LiteralsResx.AniloxRollerId, enableSorting = false, enableFiltering = true, visible = false });
            // Marked as a date column, so the grid handles the value as a date rather than as
            // text.
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "LastAutomaticCalibrationDate", displayName = LiteralsResx.CalibrationDate, enableSorting = false, enableFiltering = true, DataType = UiGridDataType.Date });
            listOfColumnDefs.Add(new ColumnDefiniton() { name = "State.DisplayName", displayName = LiteralsResx.State, enableSorting = false, enableFiltering = true });

            return listOfColumnDefs;
        }

        /// <summary>
        /// A null data argument is replaced by an empty collection, so the grid always gets a
        /// collection to bind to. The options allow several rows to be selected with modifier keys,
        /// and noUnselect stops a click from deselecting a row. Rows are drawn from the custom row
        /// template at the given path.
        /// </summary>
        public override GridOptions<ThicknessDefinition> GetGridOptions(ImprovedObservableCollection<ThicknessDefinition> data = null)
        {
            if (data == null)
                data = new ImprovedObservableCollection<ThicknessDefinition>();

            var gridOptions = new GridOptions<ThicknessDefinition>(GetColumnDefinitions(), data)
            {
                enableGridMenu = true,
                enableExpandable = false,
                flatEntityAccess = false,
                fastWatch = true,
                excessRows = 30,
                enableColumnResizing = true,
                enableRowHeaderSelection = false,
                enableRowSelection = true,
                noUnselect = true,
                multiSelect = true,
                enableFiltering = true,
                modifierKeysToMultiSelect = true,
                enableScrollbars = uiGrid.AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
                rowTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/doubleClickRowTemplate.html"
            };

            return gridOptions;
        }
    }
}
