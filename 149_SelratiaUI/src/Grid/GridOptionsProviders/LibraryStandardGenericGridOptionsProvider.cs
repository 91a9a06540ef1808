/*
 * Builds the column layout for library standard grids. The abstract base takes most fixed columns
 * from an injected AbstractSampleGridOptionsProvider and builds its own hidden LRV column. It then
 * appends custom property columns for the type returned by the CustomPropertiesType property,
 * which each subclass supplies. LibraryStandardGridOptionsProvider picks STANDARD.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Domain.DbModelFragments.Standards;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public abstract class LibraryStandardGenericGridOptionsProvider : GridOptionsProvider<LibraryStandardDto>
    {
        /// <summary>
        /// Supplies every fixed column except LRV; set once in the constructor and read on each
        /// GetColumnDefinitions call.
        /// </summary>
        private AbstractSampleGridOptionsProvider dbg;
        /// <summary>
        /// Chooses which custom property columns are appended; read each time the columns are
        /// built.
        /// </summary>
        protected abstract CustomPropertiesType CustomPropertiesType { get; }
        protected LibraryStandardGenericGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory, AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider)
            : base(logger, propertyTypeCache, filterOptionFactory)
        {
            this.dbg = abstractSampleGridOptionsProvider;
        }

        /// <summary>
        /// Each call builds a fresh list. The order of the Add calls is the column order, with LRV
        /// placed between the contrast and creation date columns.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

            columnDefinitions.Add(dbg.GetColorPreviewColumn());
            columnDefinitions.Add(dbg.GetNameColumn());
            columnDefinitions.Add(dbg.GetLColumn());
            columnDefinitions.Add(dbg.GetAColumn());
            columnDefinitions.Add(dbg.GetBColumn());
            columnDefinitions.Add(dbg.GetCColumn());
            columnDefinitions.Add(dbg.GetHColumn());
            columnDefinitions.Add(dbg.GetContrastColumn());
            columnDefinitions.Add(GetLrvColumn());
            columnDefinitions.Add(dbg.GetCreationDateColumn());
            columnDefinitions.Add(dbg.GetModificationDateColumn());
            columnDefinitions.Add(dbg.GetSampleLifeCycleStatusNameColumn());
            columnDefinitions.Add(dbg.GetSampleTypeTypeSafeDisplayNameColumn());
            columnDefinitions.Add(dbg.GetSampleIdColumn());
            columnDefinitions.Add(dbg.GetMemoColumn());

            // The lookup blocks on .Result like the recipe grid, but it has no catch here. A
            // failing lookup therefore propagates out of GetColumnDefinitions, wrapped in an
            // AggregateException, and no column list is returned.
            columnDefinitions.AddRange(Task.Run(() => GetColumnDefinitionListForPropertyTypesAsync(CustomPropertiesType, "")).Result);

            return columnDefinitions;
        }

        /// <summary>
        /// Same settings as the recipe grid's numeric columns: sortable, filterable, no column
        /// menu, hidden by default, typed as Number, with the default decimal cell filter.
        /// </summary>
        private ColumnDefiniton GetLrvColumn()
        {
            return new ColumnDefiniton
            {
                name = nameof(LibraryStandardDto.Lrv),// Ausnahme
                displayName = LiteralsResx.Coord_LRV,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                visible = false,
                DataType = UiGridDataType.Number,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat
            };
        }
    }

    public class LibraryStandardGridOptionsProvider : LibraryStandardGenericGridOptionsProvider
    {
        public LibraryStandardGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory, AbstractSampleGridOptionsProvider abstractSampleGridOptionsProvider)
            : base(logger, propertyTypeCache, filterOptionFactory, abstractSampleGridOptionsProvider) { }

        /// <summary>
        /// STANDARD makes this grid append the standard custom property columns after the fixed
        /// ones.
        /// </summary>
        protected override CustomPropertiesType CustomPropertiesType => CustomPropertiesType.STANDARD;
    }
}
