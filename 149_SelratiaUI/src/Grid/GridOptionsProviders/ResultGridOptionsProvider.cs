/*
 * Builds the column list for a grid of Recipe rows, where most columns read values from each
 * recipe's LastSequenceResult rather than from the recipe itself. GetColumnDefinitions first
 * declares eight fixed columns. It then appends columns for the RESULT custom property types,
 * taken from the base class's asynchronous lookup, which it waits on synchronously. If that lookup
 * fails, the error is logged and only the fixed columns are returned, so the caller still receives
 * a column set.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class ResultGridOptionsProvider : GridOptionsProvider<Recipe>
    {
        /// <summary>
        /// The logger, property type cache and filter option factory are passed unchanged to
        /// GridOptionsProvider; this class adds no state of its own.
        /// </summary>
        public ResultGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {
        }

        /// <summary>
        /// A new collection is built on every call and nothing is cached, so each call repeats the
        /// custom property lookup.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            // Column names are property paths relative to a Recipe row. nameof yields only the
            // last identifier, so nested paths are joined by hand: the first column's name becomes
            // "LastSequenceResult.ColorPreview", and the recipe type column's becomes
            // "LastSequenceResult.RecipeTypeSafe.DisplayName". Only the Name column has an initial
            // sort, ascending with priority 0.
            var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>()
                                    {
                                        new ColumnDefiniton()
                                        {
                                            // The colour swatch column has sorting, filtering, the
                                            // column menu and resizing all switched off, and its
                                            // width is capped at 31. Its cells are drawn by the
                                            // given HTML template rather than as plain values.
                                            name = nameof(Recipe.LastSequenceResult) + "." + nameof(Recipe.LastSequenceResult.ColorPreview),
                                            displayName = LiteralsResx.ColorPreview,
                                            headerTooltip = LiteralsResx.ColorPreview,
                                            enableSorting = false,
                                            enableColumnMenu = false,
                                            cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCellSingleColumn.html",
                                            maxWidth = 31,
                                            enableFiltering = false,
                                            enableColumnResizing = false
                                        },
                                        new ColumnDefiniton()
                                        {
                                            name = nameof(Recipe.LastSequenceResult) + "." + nameof(Recipe.LastSequenceResult.Sequence),
                                            displayName = LiteralsResx.SEQUENCE,
                                            enableSorting = true,
                                            enableColumnMenu = false,
                                            enableFiltering = true,
                                            DataType = UiGridDataType.Number
                                        },
                                        new ColumnDefiniton()
                                        {
                                            name = nameof(Recipe.Name),
                                            displayName = LiteralsResx.NAME,
                                            enableSorting = true,
                                            enableColumnMenu = false,
                                            enableFiltering = true,
                                            sort = new SortOptions() { SortDirection = SortOptions.Direction.Ascending, priority = 0 },
                                        },
                                        new ColumnDefiniton()
                                        {
                                            name = nameof(Recipe.LastSequenceResult) + "." + nameof(Recipe.LastSequenceResult.ResultCode),
                                            displayName = LiteralsResx.RECIPE_ID,
                                            enableSorting = true,
                                            enableColumnMenu = false,
                                            enableFiltering = true
                                        },
                                        new ColumnDefiniton()
                                        {
                                            name = nameof(Recipe.LastSequenceResult) + "." + nameof(Recipe.LastSequenceResult.CreationDate),
                                            displayName = LiteralsResx.Created,
                                            enableSorting = true,
                                            enableColumnMenu = false,
                                            enableFiltering = true,
                                            DataType = UiGridDataType.Date
                                        },
                                        new ColumnDefiniton()
                                        {
                                            name = nameof(Recipe.LastSequenceResult) + "." + nameof(Recipe.LastSequenceResult.ModificationDate),
                                            displayName = LiteralsResx.MODIFICATION_DATE,
                                            enableSorting = true,
                                            enableColumnMenu = false,
                                            enableFiltering = true,
                                            DataType = UiGridDataType.Date
                                        },
                                        new ColumnDefiniton()
                                        {
                                            name = nameof(Recipe.LastSequenceResult) + "." + nameof(Recipe.LastSequenceResult.RecipeTypeSafe) + "." + nameof(Recipe.LastSequenceResult.RecipeTypeSafe.DisplayName),
                                            displayName = LiteralsResx.RecipeType,
                                            enableSorting = true,
                                            enableColumnMenu = false,
                                            enableFiltering = true
                                        },
                                        new ColumnDefiniton()
                                        {
                                            name = nameof(Recipe.LastSequenceResult) + "." + nameof(Recipe.LastSequenceResult.ColorantSetName),
                                            displayName = LiteralsResx.COLORANT_SET,
                                            enableSorting = true,
                                            enableColumnMenu = false,
                                            enableFiltering = true
                                        }
                                    };

            // Only the custom property lookup is guarded; the fixed columns above involve no I/O.
            try
            {
                // Task.Run starts the async method on the thread pool, and .Result blocks until it
                // completes. A fault surfaces as an AggregateException, which the catch below
                // still matches because it catches System.Exception. The second argument is
                // "LastSequenceResult", the same prefix the fixed columns use. Any custom columns
                // are appended after the eight fixed ones.
                columnDefinitions.AddRange(Task.Run(() => this.GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType.RESULT, nameof(Recipe.LastSequenceResult))).Result);
            }
            catch (System.Exception ex)
            {
                // .Result throws before AddRange runs, so no custom column is added. The exception
                // is logged and swallowed, and the method goes on with the eight fixed columns.
                logger.Error("Failed to load custom property types for result grid. Custom property columns will not be available.", ex);
            }

            return columnDefinitions;
        }
    }
}
