/*
 * Describes how absorbency definitions appear in a grid. GetColumnDefinitions builds four
 * sortable, filterable columns. GetGridOptions wraps those columns and the row collection in a
 * GridOptions instance whose settings replace several base defaults. Each call to GetGridOptions
 * calls GetColumnDefinitions again, so each grid gets its own column objects rather than sharing
 * one list.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.AbsorbencyDefinitionEditor.Models;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class AbsorbencyDefinitionUiModelGridOptionsProvider : GridOptionsProvider<AbsorbencyDefinitionUiModel>
    {
        public AbsorbencyDefinitionUiModelGridOptionsProvider(
            IColibriLoggerSingleton logger,
            IPropertyTypeCache propertyTypeCache,
            FilterOptionFactory filterOptionFactory) :
            base(logger, propertyTypeCache, filterOptionFactory)
        {
        }


        /// <summary>
        /// Each column's name also serves as its field (ColumnDefiniton.field returns name), and
        /// each header text comes from the localized resources.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> colDefs = new ImprovedObservableCollection<ColumnDefiniton>();
            colDefs.Add(new ColumnDefiniton() { name = "Name", displayName = LiteralsResx.NAME, enableSorting = true, enableFiltering = true });
            // Only the Factor column gets a cell filter, the shared decimal number format, so its
            // values are shown formatted while the text columns are shown as is.
            colDefs.Add(new ColumnDefiniton() { name = "Factor", displayName = LiteralsResx.Factor, enableSorting = true, enableFiltering = true, cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat });
            colDefs.Add(new ColumnDefiniton() { name = "ColorantSetName", displayName = LiteralsResx.COLORANTSET, enableSorting = true, enableFiltering = true });
            colDefs.Add(new ColumnDefiniton() { name = "SubstrateName", displayName = LiteralsResx.SUBSTRATE, enableSorting = true, enableFiltering = true });
            return colDefs;
        }

        public override GridOptions<AbsorbencyDefinitionUiModel> GetGridOptions(ImprovedObservableCollection<AbsorbencyDefinitionUiModel> data = null)
        {
            // A null argument is replaced with an empty collection, so the options returned here
            // never carry null data.
            if (data == null)
            {
                data = new ImprovedObservableCollection<AbsorbencyDefinitionUiModel>();

            }

            // These values override base defaults: excessRows becomes 30 instead of 4, and row
            // header selection is turned off instead of on. Assigning WhenNeeded to
            // enableScrollbars also sets both the horizontal and vertical scrollbar properties
            // through that setter.
            return new GridOptions<AbsorbencyDefinitionUiModel>(GetColumnDefinitions(), data)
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
                enableScrollbars = GridOptions<AbsorbencyDefinitionUiModel>.ScrollConstants.WhenNeeded,
                rowTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/doubleClickRowTemplate.html"
            };
        }



    }
}
