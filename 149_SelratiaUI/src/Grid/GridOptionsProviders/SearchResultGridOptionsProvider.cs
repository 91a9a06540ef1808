/*
 * Builds the column layout for a grid of search results and adjusts two of its columns to match
 * the loaded data. GetColumnDefinitions first lists fixed columns: a colour swatch, name, path,
 * dates, colour measurement values, status fields and container data. It then appends columns for
 * each custom property type the current user may read, built by the base class's asynchronous
 * helper and waited on synchronously. SetVisibilityBasedOnData looks only at the first search
 * result and shows or hides the DeltaE2000 and DeltaECmc columns depending on whether that result
 * holds a value for each. It finds those columns by the "Properties."-prefixed names that
 * GetColumnDefinitions gives them, so the two methods must keep those names in step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    /// <summary>
    /// The logger, property type cache and filter option factory go straight to the base class. The
    /// factory is also used directly in GetColumnDefinitions to build the status column filters.
    /// The claims principal provider is kept only to decide which custom property columns are
    /// added.
    /// </summary>
    public class SearchResultGridOptionsProvider(IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        : GridOptionsProvider<SearchResult>(logger,
            propertyTypeCache,
            filterOptionFactory)
    {
        /// <summary>
        /// Read in GetColumnDefinitions to get the current principal, whose permissions decide
        /// which custom property types get columns.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;

        /// <summary>
        /// Returns the fixed columns in declared order, followed by the custom property columns.
        /// The calling thread is blocked until the custom columns have been built and added, so the
        /// returned collection is complete.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            // The order of entries here is the default column order. Three columns carry a default
            // ascending sort: deltaE with priority 1, DeltaE2000 with 2 and DeltaECmc with 3, so
            // rows are ordered by deltaE and ties fall back to the next metric. All three start
            // hidden. The job, sample and brand status columns get their filter options from
            // filterOptionFactory. Passed and PassedStatus can be sorted but not filtered. Only
            // SearchDataType sets visible to true explicitly; most others set it to false.
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new()
            {
                new ColumnDefiniton
                {
                    // The swatch column has no display name and is rendered through an HTML cell
                    // template. It is fixed at 31 pixels at most, with sorting, resizing and the
                    // column menu all turned off.
                    name = "ColorPreview",
                    enableSorting = false,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
                    maxWidth = 31,
                    enableColumnResizing = false
                },
                new ColumnDefiniton
                {
                    name = "Name",
                    displayName = LiteralsResx.NAME,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true
                },
                new ColumnDefiniton
                {
                    name = "Path",
                    displayName = LiteralsResx.Path,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true
                },
                new ColumnDefiniton
                {
                    name = "CreationDate",
                    DataType = UiGridDataType.Date,
                    displayName = LiteralsResx.CREATION_DATE,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "ModificationDate",
                    DataType = UiGridDataType.Date,
                    displayName = LiteralsResx.MODIFICATION_DATE,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.deltaE",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_dE,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false,
                    sort = new SortOptions
                    {
                        SortDirection = SortOptions.Direction.Ascending,
                        priority = 1
                    }
                },

                new ColumnDefiniton
                {
                    name = "Properties.L",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.L,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.a",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.A,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.b",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.B,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.C",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.C,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.h",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.H,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.deltaL",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_dL,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.deltaa",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_da,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.deltab",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_db,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.deltaC",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_dC,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.deltaH",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_dH,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.DeltaE2000",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_E00,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false,
                    sort = new SortOptions
                    {
                        SortDirection = SortOptions.Direction.Ascending,
                        priority = 2
                    }
                },
                new ColumnDefiniton
                {
                    name = "Properties.DeltaECmc",
                    DataType = UiGridDataType.Number,
                    displayName = LiteralsResx.Delta_ECmc,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                    visible = false,
                    sort = new SortOptions
                    {
                        SortDirection = SortOptions.Direction.Ascending,
                        priority = 3
                    }
                },
                new ColumnDefiniton
                {
                    name = "Properties.BusinessId",
                    DataType = UiGridDataType.String,
                    displayName = LiteralsResx.ID,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.Passed",
                    DataType = UiGridDataType.Boolean,
                    displayName = LiteralsResx.Passed,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = false,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.PassedStatus",
                    DataType = UiGridDataType.String,
                    displayName = LiteralsResx.PassedFailed,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = false,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.JobStatusDisplayString",
                    DataType = UiGridDataType.String,
                    displayName = LiteralsResx.JOB_STATUS,
                    headerTooltip = LiteralsResx.JOB_STATUS,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false,
                    filter = filterOptionFactory.CreateFilterOptionForJobStatus()
                },
                new ColumnDefiniton
                {
                    name = "Properties.SampleStatusDisplayString",
                    DataType = UiGridDataType.String,
                    displayName = LiteralsResx.Status,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false,
                    filter = filterOptionFactory.CreateFilterOptionForSampleStatus()
                },
                new ColumnDefiniton
                {
                    name = "Properties.BrandStatusDisplayString",
                    DataType = UiGridDataType.String,
                    displayName = LiteralsResx.Status,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false,
                    filter = filterOptionFactory.CreateFilterOptionForBrandStatus()
                },
                new ColumnDefiniton
                {
                    name = "Properties.SubstrateName",
                    DataType = UiGridDataType.String,
                    displayName = LiteralsResx.SUBSTRATE,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "Properties.ColorantSetName",
                    DataType = UiGridDataType.String,
                    displayName = LiteralsResx.COLORANTSET,
                    enableSorting = true,
                    enableColumnMenu = false,
                    enableFiltering = true,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "SearchDataType",
                    displayName = LiteralsResx.DataType,
                    enableSorting = true,
                    enableFiltering = true,
                    enableColumnMenu = false,
                    visible = true
                },
                new ColumnDefiniton
                {
                    name = "ContainerName",
                    displayName = LiteralsResx.ContainerName,
                    enableSorting = true,
                    enableFiltering = true,
                    enableColumnMenu = false,
                    visible = false
                },
                new ColumnDefiniton
                {
                    name = "SearchContainerType",
                    displayName = LiteralsResx.ContainerType,
                    enableSorting = true,
                    enableFiltering = true,
                    enableColumnMenu = false,
                    visible = false
                }
            };


            // The principal is read here on the calling thread and captured by the lambda below,
            // so the pool thread works with this value rather than reading the provider itself.
            var principal = colibriClaimsPrincipalProvider.ClaimsPrincipal;
            // Runs the asynchronous column lookup on the thread pool and blocks on it further
            // down. Because the work starts on a pool thread and awaits with
            // ConfigureAwait(false), its continuation does not need the caller's synchronization
            // context to resume.
            var customColumnDefinitionsTask = Task.Run(async () =>
            {
                // NONE is excluded. Any other type is kept if the principal has either its public
                // or its private read permission, or if either of those permissions is null. For
                // example, a type whose public read permission is null is kept even for a user
                // with no permissions at all.
                var availablePropertyTypes = CustomPropertiesType.ALL_CUSTOMPROPERTIES
                    .Where(i => i != CustomPropertiesType.NONE)
                    .Where(i => principal.HasOneOfColibriPermissions(i.PublicReadPermission, i.PrivateReadPermission) || i.PublicReadPermission == null || i.PrivateReadPermission == null)
                    .ToArray();
                // The base class turns the filtered property types into column definitions. An
                // empty array here yields whatever the helper returns for no types.
                var customColumnDefinitions =
                    await GetColumnDefinitionListForPropertyTypesAsync(availablePropertyTypes, "")
                        .ConfigureAwait(false);

                // Appended after all the fixed columns, so custom property columns always come
                // last. The caller is blocked in Wait while this runs, so it never reads the
                // collection halfway through.
                columnDefinitions.AddRange(customColumnDefinitions);
            });
            // Blocks until the custom columns are added. An exception thrown inside the lambda
            // comes out of Wait wrapped in an AggregateException.
            customColumnDefinitionsTask.Wait();

            // Holds the fixed columns plus every permitted custom property column.
            return columnDefinitions;
        }

        /// <summary>
        ///     sets the visibility of the columns deltaE2000 and deltaECmc based on the available color metric in the
        ///     SearchResults
        /// </summary>
        internal static void SetVisibilityBasedOnData(ICollection<ColumnDefiniton> colDefs, IEnumerable<SearchResult> searchResults)
        {
            // Only the first result is looked at, and the rest are assumed to carry the same
            // metrics. An empty sequence gives null, which hides both columns.
            var firstSearchResult = searchResults.FirstOrDefault();

            // The column name is built as "Properties." plus the constant. It must match a column
            // in colDefs, otherwise First throws an InvalidOperationException.
            SetVisibilityOfColumnDefinition(colDefs, firstSearchResult, SearchResultConstants.DeltaE2000,
                $"{nameof(SearchResult.Properties)}.{SearchResultConstants.DeltaE2000}");

            // Same check for the CMC metric, applied independently, so one metric column can be
            // shown while the other stays hidden.
            SetVisibilityOfColumnDefinition(colDefs, firstSearchResult, SearchResultConstants.DeltaECmc,
                $"{nameof(SearchResult.Properties)}.{SearchResultConstants.DeltaECmc}");
        }
        
        /// <summary>
        /// Sets the visible flag of the named column to true if the item has a non-null value under
        /// the given property name. It is set to false if the item is null or the value is null.
        /// </summary>
        private static void SetVisibilityOfColumnDefinition(ICollection<ColumnDefiniton> colDefs, SearchResult? item,
            string searchResultPropertyName, string columnDefinitionName)
        {
            // The null-conditional index turns a null item into a null value. For example, no
            // results makes this false, and a first result with a DeltaE2000 value of 0.8 makes it
            // true.
            var itemIsNotNull = item?[searchResultPropertyName] != null;
            // Mutates the column object in place, so the change is seen by anything holding the
            // same collection. If names are duplicated, only the first match is changed, and a
            // missing name throws.
            colDefs.First(i => i.name == columnDefinitionName).visible = itemIsNotNull;
        }
    }
}
