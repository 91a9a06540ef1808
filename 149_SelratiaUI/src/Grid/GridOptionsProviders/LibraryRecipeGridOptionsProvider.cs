/*
 * Builds the column layout for a grid of library recipes. GetColumnDefinitions lists fixed columns
 * for the colour preview, sequence, name, recipe id, dates, recipe type and colorant set, followed
 * by a block of colour coordinate and colour difference columns. It then appends custom property
 * columns of the RESULT type, fetched through the GridOptionsProvider base. The numeric colour
 * columns share one shape, built by GetNumberColumn, and start hidden. If fetching the custom
 * property columns fails, the error is logged and the grid still gets every fixed column.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Domain.DbModelFragments.SpectralPrediction;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    /// <summary>
    /// Only the column definitions are overridden here, so the grid options themselves come from
    /// the GridOptionsProvider base as inherited.
    /// </summary>
    public class LibraryRecipeGridOptionsProvider : GridOptionsProvider<LibraryRecipeDto>
    {
        public LibraryRecipeGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache,
            FilterOptionFactory filterOptionFactory)
            : base(logger, propertyTypeCache, filterOptionFactory) { }

        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            // The returned list keeps this order, with custom property columns after it. Only Name
            // has an initial sort (ascending, priority 0). The recipe-type column name is a dotted
            // path: nameof on the nested member yields just "DisplayName", so the interpolation
            // gives "RecipeTypeSafe.DisplayName" and the column reads the nested object's display
            // name. Lrv is written out in full but uses the same settings GetNumberColumn
            // produces.
            var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
            {
                new ColumnDefiniton
                {
                    // The swatch column is capped at a width of 31 and cannot be resized, sorted,
                    // filtered or opened through a column menu, so it stays a fixed narrow strip
                    // drawn by the single-column colour template.
                    name = nameof(LibraryRecipeDto.ColorPreview),
                    displayName = LiteralsResx.ColorPreview,
                    headerTooltip = LiteralsResx.ColorPreview,
                    enableSorting = false,
                    enableColumnMenu = false,
                    cellTemplate =
                        "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCellSingleColumn.html",
                    maxWidth = 31,
                    enableFiltering = false,
                    enableColumnResizing = false
                },
                new ColumnDefiniton
                {
                    name = nameof(LibraryRecipeDto.Sequence),
                    displayName = LiteralsResx.SEQUENCE,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    DataType = UiGridDataType.Number,
                },
                new ColumnDefiniton
                {
                    name = nameof(LibraryRecipeDto.Name),
                    displayName = LiteralsResx.NAME,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    sort = new SortOptions
                    {
                        SortDirection = SortOptions.Direction.Ascending,
                        priority = 0
                    }
                },
                new ColumnDefiniton
                {
                    name = nameof(LibraryRecipeDto.RecipeId),
                    displayName = LiteralsResx.RECIPE_ID,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true
                },
                new ColumnDefiniton
                {
                    name = nameof(LibraryRecipeDto.CreationDate),
                    displayName = LiteralsResx.Created,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    DataType = UiGridDataType.Date
                },
                new ColumnDefiniton
                {
                    name = nameof(LibraryRecipeDto.ModificationDate),
                    displayName = LiteralsResx.MODIFICATION_DATE,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    DataType = UiGridDataType.Date
                },
                new ColumnDefiniton
                {
                    name =
                        $"{nameof(LibraryRecipeDto.RecipeTypeSafe)}.{nameof(LibraryRecipeDto.RecipeTypeSafe.DisplayName)}",
                    displayName = LiteralsResx.RecipeType,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true
                },
                new ColumnDefiniton
                {
                    name = nameof(LibraryRecipeDto.ColorantSetName),
                    displayName = LiteralsResx.COLORANT_SET,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true
                },
                new ColumnDefiniton
                {
                    name = nameof(LibraryRecipeDto.Lrv),
                    displayName = LiteralsResx.Coord_LRV,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false,
                    DataType = UiGridDataType.Number,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
                },
                GetNumberColumn(nameof(LibraryRecipeDto.L), LiteralsResx.Coord_L),
                GetNumberColumn(nameof(LibraryRecipeDto.A), LiteralsResx.Coord_a),
                GetNumberColumn(nameof(LibraryRecipeDto.B), LiteralsResx.Coord_b),
                GetNumberColumn(nameof(LibraryRecipeDto.C), LiteralsResx.Coord_C),
                GetNumberColumn(nameof(LibraryRecipeDto.H), LiteralsResx.Coord_h),
                GetNumberColumn(nameof(LibraryRecipeDto.ColorInconstancy), LiteralsResx.ColorInconstancyIndexAbbreviation),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaL), LiteralsResx.Delta_dL),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaA), LiteralsResx.Delta_da),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaB), LiteralsResx.Delta_db),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaC), LiteralsResx.Delta_dC),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaH), LiteralsResx.Delta_dH),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaE), LiteralsResx.Delta_dE),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaE00), LiteralsResx.Delta_E00),
                GetNumberColumn(nameof(LibraryRecipeDto.DeltaECmc), LiteralsResx.Delta_ECmc)
            };

            // The lookup is guarded so that a failure costs only the custom property columns, not
            // the whole column list.
            try
            {
                // Task.Run starts the async lookup on a pool thread, and .Result blocks this
                // synchronous override until it finishes. A fault in the task surfaces here as an
                // AggregateException, which the catch below handles. On success the extra columns
                // land after all fixed columns.
                columnDefinitions.AddRange(Task.Run(() =>GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.RESULT, "")).Result);
            }
            catch (Exception ex)
            {
                // The exception is passed with the message so the cause is logged; execution then
                // falls through and returns only the fixed columns.
                logger.Error("Failed to load custom property types for library recipe grid. Custom property columns will not be available.",ex);
            }

            return columnDefinitions;
        }

        /// <summary>
        /// Gives the coordinate and colour difference columns one shape: sortable and filterable,
        /// no column menu, hidden until the user shows it, typed as Number and shown through the
        /// default decimal cell filter. For example,
        /// GetNumberColumn(nameof(LibraryRecipeDto.DeltaE), LiteralsResx.Delta_dE) yields a hidden
        /// column named "DeltaE" with the localized dE header.
        /// </summary>
        private static ColumnDefiniton GetNumberColumn(string propertyName, string displayName)
        {
            return new ColumnDefiniton
            {
                name = propertyName,
                displayName = displayName,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                visible = false,
                DataType = UiGridDataType.Number,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            };
        }
    }
}
