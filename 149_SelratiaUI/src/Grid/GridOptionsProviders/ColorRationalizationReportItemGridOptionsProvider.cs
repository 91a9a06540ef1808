/*
 * Describes the grid columns for colour-rationalization report rows, each pairing an original
 * standard with its replacement. Columns show, in order, the original standard's id, name and the
 * designs that contain it. Then come its colour swatch, the replacement's name and swatch, and the
 * colour difference between the two. Sorting is switched on only for the two names and the
 * difference. All column menus are hidden.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorRationalization.Models;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class ColorRationalizationReportItemGridOptionsProvider :  GridOptionsProvider<ColorRationalizationReportItem>
    {
        public ColorRationalizationReportItemGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {
        }
        
        /// <summary>
        /// Builds a new collection on every call, so callers may change what they get back without
        /// affecting later calls. Columns appear in the order they are added.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> result = new();
            
            // The header is the property name with every "Of" removed, so "OidOfOriginalStandard"
            // becomes "OidOriginalStandard".
            result.Add(new ColumnDefiniton(){
                name = nameof(ColorRationalizationReportItem.OidOfOriginalStandard),
                displayName = nameof(ColorRationalizationReportItem.OidOfOriginalStandard).Replace("Of", ""),
                enableSorting = false, 
                enableColumnMenu = false,
                enableColumnResizing = true,
            });
            // The header comes from a localized pattern filled with the customized word for a
            // standard. This column starts sorted ascending.
            result.Add(new ColumnDefiniton(){
                name = nameof(ColorRationalizationReportItem.NameOfOriginalStandard),
                displayName = string.Format(LiteralsResx.Original0, CustomizedLiterals.Standard),
                enableSorting = true,
                enableColumnMenu = false,
                sort = new SortOptions() { SortDirection = SortOptions.Direction.Ascending},
                enableColumnResizing = true
            });
            result.Add(new ColumnDefiniton(){
                name = nameof(ColorRationalizationReportItem.DesignsContainingTheOriginalStandardAsCsv),
                displayName = "Designs",
                enableSorting = false,
                enableColumnMenu = false,
                enableColumnResizing = true
            });
            // The swatch is drawn by the colour-cell template. A maximum width of 31 with resizing
            // off keeps it a fixed, narrow column.
            result.Add(new ColumnDefiniton(){
                name = nameof(ColorRationalizationReportItem.ColorPreviewOfOriginalStandard),
                displayName = LiteralsResx.COLOR_PREVIEW_OF_ORIGINAL_STANDARD,
                enableSorting = false,
                enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCell.html",
                maxWidth = 31,
                enableColumnResizing = false
            });
            // This column also starts sorted ascending, like the original name and the difference.
            // None of the three sets a priority.
            result.Add(new ColumnDefiniton(){
                name = nameof(ColorRationalizationReportItem.NameOfReplacementStandard),
                displayName = string.Format(LiteralsResx.Replacement0, CustomizedLiterals.Standard),
                enableSorting = true,
                enableColumnMenu = false,
                sort = new SortOptions() { SortDirection = SortOptions.Direction.Ascending},
                enableColumnResizing = true
            });
            result.Add(new ColumnDefiniton(){
                name = nameof(ColorRationalizationReportItem.ColorPreviewOfReplacementStandard),
                displayName = LiteralsResx.COLOR_PREVIEW_OF_REPLACEMENT_STANDARD,
                enableSorting = false,
                enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCell.html",
                maxWidth = 31,
                enableColumnResizing = false
            });
            // The column is marked as a number so the grid can treat its values numerically rather
            // than as text.
            result.Add(new ColumnDefiniton(){
                name = nameof(ColorRationalizationReportItem.DeltaEOriginalToReplacementStandard),
                displayName = LiteralsResx.Delta_dE,
                enableSorting = true,
                enableColumnMenu = false,
                DataType = UiGridDataType.Number,
                sort = new SortOptions() { SortDirection = SortOptions.Direction.Ascending},
                enableColumnResizing = true
            });
            
            return result;
        }
    }
}
