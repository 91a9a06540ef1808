/*
 * Builds the fixed column set for a grid of SkuStandardUiModel rows. GetColumnDefinitions
 * assembles the list from small static factory methods, one per column. The three CIE columns
 * share NumberColumn, so they format, sort and filter alike. Every column has its column menu
 * turned off, and every column except the colour swatch sorts and filters. No state is kept
 * between calls, and the class adds nothing to the base beyond the column list.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Library.Models;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    /// <summary>
    /// Column layout for the standards grid of a SKU preview: colour, name, CIE L, a, b and the
    /// creation and modification dates, with no custom property columns.
    /// </summary>
    public class SkuStandardUiModelGridOptionsProvider : GridOptionsProvider<SkuStandardUiModel>
    {
        /// <summary>
        /// Adds nothing to the base; the three dependencies are passed straight to
        /// GridOptionsProvider.
        /// </summary>
        public SkuStandardUiModelGridOptionsProvider(
            IColibriLoggerSingleton logger,
            IPropertyTypeCache propertyTypeCache,
            FilterOptionFactory filterOptionFactory)
            : base(
                logger,
                propertyTypeCache,
                filterOptionFactory)
        {
        }

        /// <summary>
        /// Returns a new list with the same columns on every call, in display order.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            // Initializer order is the left-to-right column order. Column names come from nameof,
            // so renaming a model property renames its column with it.
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new()
            {
                ColorPreviewColumn(),
                NameColumn(),
                CieLColumn(),
                CieAColumn(),
                CieBColumn(),
                CreatedAtColumn(),
                ModifiedAtColumn()
            };

            return columnDefinitions;
        }

        /// <summary>
        /// The swatch cell is drawn by an HTML cell template rather than from a plain value, so
        /// sorting, filtering, resizing and the menu are all off. Its width is capped by
        /// ColorPreviewMaxWidth.
        /// </summary>
        private static ColumnDefiniton ColorPreviewColumn()
        {
            return new ColumnDefiniton
            {
                name = nameof(SkuStandardUiModel.ColorPreview),
                displayName = LiteralsResx.ColorPreview,
                headerTooltip = LiteralsResx.ColorPreview,
                enableSorting = false,
                enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
                maxWidth = ColorPreviewMaxWidth,
                enableFiltering = false,
                enableColumnResizing = false
            };
        }

        /// <summary>
        /// Text column: unlike the numeric and date columns, it sets no DataType and no cellFilter.
        /// </summary>
        private static ColumnDefiniton NameColumn()
        {
            return new ColumnDefiniton
            {
                name = nameof(SkuStandardUiModel.Name),
                displayName = LiteralsResx.NAME,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true
            };
        }

        private static ColumnDefiniton CieLColumn()
        {
            return NumberColumn(nameof(SkuStandardUiModel.CieL), LiteralsResx.L);
        }

        private static ColumnDefiniton CieAColumn()
        {
            return NumberColumn(nameof(SkuStandardUiModel.CieA), LiteralsResx.A);
        }

        private static ColumnDefiniton CieBColumn()
        {
            return NumberColumn(nameof(SkuStandardUiModel.CieB), LiteralsResx.B);
        }

        /// <summary>
        /// Shared by the L, a and b columns, so a change here changes all three. DataType Number
        /// marks them as number columns, and the cellFilter applies the default decimal format. The
        /// name argument must match a SkuStandardUiModel property.
        /// </summary>
        private static ColumnDefiniton NumberColumn(string name, string displayName)
        {
            return new ColumnDefiniton
            {
                name = name,
                displayName = displayName,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
                DataType = UiGridDataType.Number
            };
        }

        /// <summary>
        /// Date columns set DataType Date but, unlike NumberColumn, no cellFilter; ModifiedAtColumn
        /// below follows the same pattern.
        /// </summary>
        private static ColumnDefiniton CreatedAtColumn()
        {
            return new ColumnDefiniton
            {
                name = nameof(SkuStandardUiModel.CreatedAt),
                displayName = LiteralsResx.Created,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date
            };
        }

        private static ColumnDefiniton ModifiedAtColumn()
        {
            return new ColumnDefiniton
            {
                name = nameof(SkuStandardUiModel.ModifiedAt),
                displayName = LiteralsResx.MODIFICATION_DATE,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date
            };
        }
    }
}
