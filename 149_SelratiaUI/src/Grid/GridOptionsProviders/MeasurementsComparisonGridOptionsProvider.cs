/*
 * Builds the grid setup for a table of MeasurementsComparisonTuple rows. GetGridOptions takes the
 * options produced by the base provider and overrides selection, scrolling, column menus and
 * filtering, while GetColumnDefinitions returns the ordered column list. The columns run from a
 * remove control keyed on Oid, through the row number and outlier marker, to the four deltas, then
 * the L, A, B, C and H values, and finally gloss, contrast and opacity. Every numeric column uses
 * one shared decimal cell filter constant, so they are all formatted the same way.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class MeasurementsComparisonGridOptionsProvider : GridOptionsProvider<MeasurementsComparisonTuple>
    {

        public MeasurementsComparisonGridOptionsProvider(IColibriLoggerSingleton logger,
            IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {
        }


        /// <summary>
        /// Starts from base.GetGridOptions(data), so whatever the base sets up for the passed data
        /// (or for null, the parameter's default) is kept unless an assignment below overrides it.
        /// </summary>
        public override GridOptions<MeasurementsComparisonTuple> GetGridOptions(
            ImprovedObservableCollection<MeasurementsComparisonTuple> data = null)
        {
            GridOptions<MeasurementsComparisonTuple> gridOptions = base.GetGridOptions(data);

            // Flat access makes ui-grid read each cell as a direct property of the row entity,
            // which matches this list: every column name is a single property name taken with
            // nameof.
            gridOptions.flatEntityAccess = true;
            // With noUnselect false and multiSelect false, at most one row is selected at a time,
            // and clicking the selected row again clears the selection.
            gridOptions.noUnselect = false;
            gridOptions.multiSelect = false;
            // With no horizontal scrollbar, all fifteen columns share the visible width. Oid and
            // Number are capped at 30, Outlier is fixed at 60, and the twelve decimal columns set
            // no width, so they split whatever remains.
            gridOptions.enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never;
            gridOptions.enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded;
            // Column menus and filtering are turned off for the whole grid here and again on the
            // Oid column below; the other columns set neither flag themselves.
            gridOptions.enableColumnMenus = false;
            gridOptions.enableFiltering = false;

            return gridOptions;
        }


        /// <summary>
        /// Returns a new collection on each call, so changing one result leaves later results
        /// untouched; the order of the Add calls is the left-to-right column order.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {

            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions
                = new ImprovedObservableCollection<ColumnDefiniton>();


            // This column is bound to Oid but renders HTML templates, loaded by path, for both the
            // header and each cell instead of the raw value. Sorting, its menu and filtering are
            // off, and maxWidth caps it at 30.
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.Oid),
                headerCellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/removeWorstButtonCell.html",
                cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/removeButtonCell.html",
                displayName = LiteralsResx.REMOVE,
                enableSorting = false,
                maxWidth = 30,
                enableColumnMenu = false,
                enableFiltering = false
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.Number),
                displayName = LiteralsResx.NUMBER,
                maxWidth = 30,
            });
            // Outlier uses its own cell template and a fixed width given as the string "60",
            // whereas the two columns before it cap their width with the numeric maxWidth.
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.Outlier),
                cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/outlierCell.html",
                displayName = LiteralsResx.Outlier,
                width = "60",
            });

            // DeltaE through Opacity all use
            // UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat, so changing that
            // constant changes the decimal display of these twelve columns and of the other grids
            // that use it.
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.DeltaE),
                displayName = LiteralsResx.Delta_dE,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.DeltaL),
                displayName = LiteralsResx.Delta_dL,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.DeltaA),
                displayName = LiteralsResx.Delta_da,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.DeltaB),
                displayName = LiteralsResx.Delta_db,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });


            // The L, A, B, C and H values follow the four deltas, and Gloss, Contrast and Opacity
            // close the list; each header text comes from LiteralsResx rather than from the
            // property name.
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.L),
                displayName = LiteralsResx.L,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.A),
                displayName = LiteralsResx.A,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.B),
                displayName = LiteralsResx.B,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.C),
                displayName = LiteralsResx.C,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.H),
                displayName = LiteralsResx.H,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });


            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.Gloss),
                displayName = LiteralsResx.Gloss,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.Contrast),
                displayName = LiteralsResx.CONTRAST,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });
            columnDefinitions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementsComparisonTuple.Opacity),
                displayName = LiteralsResx.Opacity,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            });

            return columnDefinitions;

        }
    }
}
