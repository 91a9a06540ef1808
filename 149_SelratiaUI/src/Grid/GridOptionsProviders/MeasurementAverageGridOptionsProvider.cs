/*
 * Configures a small display-only grid of measurement averages. GetGridOptions starts from the
 * base options, then turns off selection, scrollbars, column menus and filtering.
 * GetColumnDefinitions returns a fixed set of columns: name, then colour differences, colour
 * coordinates, gloss, contrast and opacity. No custom property columns are added. Every numeric
 * column uses the default decimal cell filter.
 */
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
// ReSharper disable UnusedAutoPropertyAccessor.Global
namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class MeasurementAverageGridOptionsProvider : GridOptionsProvider<MeasurementAverageTuple>
    {
        public MeasurementAverageGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory)
            : base(logger, propertyTypeCache, filterOptionFactory) { }

        /// <summary>
        /// Calling base.GetGridOptions keeps the base setup for the given data, including its
        /// column definitions, which come from the override below. Only the flags listed here are
        /// overwritten afterwards.
        /// </summary>
        public override GridOptions<MeasurementAverageTuple> GetGridOptions(ImprovedObservableCollection<MeasurementAverageTuple> data = null)
        {
            var gridOptions = base.GetGridOptions(data);

            // Every column name in this grid is a plain property name with no dotted path.
            gridOptions.flatEntityAccess = true;
            gridOptions.noUnselect = false;
            gridOptions.multiSelect = false;
            gridOptions.enableScrollbars = AbstractGridOptionsBase.ScrollConstants.Never;
            // Selection is off in every form: row-header checkboxes, select-all and row selection,
            // with multiSelect also false above.
            gridOptions.enableRowHeaderSelection = false;
            gridOptions.enableSelectAll = false;
            gridOptions.enableRowSelection = false;
            gridOptions.enableColumnMenus = false;
            // Filtering and column menus are switched off for the whole grid, so the columns below
            // do not need to set them.
            gridOptions.enableFiltering = false;

            return gridOptions;
        }

        /// <summary>
        /// Builds a new list on each call, and columns appear in the order they are added. The four
        /// difference columns leave enableSorting unset, so they keep the ColumnDefiniton default.
        /// The name, coordinate, gloss, contrast and opacity columns set it to false explicitly.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> customColumnDefinintions = new ImprovedObservableCollection<ColumnDefiniton>();

            // Name is the only column without a cell filter; it is shown as stored.
            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.Name),
                displayName = LiteralsResx.NAME,
                enableSorting = false,
            });

            // The difference columns come right after the name, in the order dE, dL, da, db.
            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.DeltaE),
                displayName = LiteralsResx.Delta_dE,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.DeltaL),
                displayName = LiteralsResx.Delta_dL,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.DeltaA),
                displayName = LiteralsResx.Delta_da,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.DeltaB),
                displayName = LiteralsResx.Delta_db,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            // The coordinate columns L, a, b, C and h follow the differences, all with sorting off
            // and decimal formatting.
            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.L),
                displayName = LiteralsResx.L,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.A),
                displayName = LiteralsResx.A,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.B),
                displayName = LiteralsResx.B,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.C),
                displayName = LiteralsResx.C,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.H),
                displayName = LiteralsResx.H,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            // Gloss, contrast and opacity close the list using the same non-sortable,
            // decimal-formatted pattern.
            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.Gloss),
                displayName = LiteralsResx.Gloss,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.Contrast),
                displayName = LiteralsResx.CONTRAST,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            customColumnDefinintions.Add(new ColumnDefiniton()
            {
                name = nameof(MeasurementAverageTuple.Opacity),
                displayName = LiteralsResx.Opacity,
                enableSorting = false,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            });

            // No custom property columns are fetched here, so building this list never waits on an
            // async lookup.
            return customColumnDefinintions;
        }
    }
}
