/*
 * Defines a fixed four-column grid layout for quality template models: name, owner, modification
 * date and a start-job column drawn by a button cell template. Each column comes from its own
 * static helper, and the order in which they are added is the displayed order. Nothing depends on
 * the data or on user permissions.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Library.Models;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class SkuColorQualityTemplateUiModelGridOptionsProvider : GridOptionsProvider<SkuColorQualityTemplateUiModel>
    {
        /// <summary>
        /// Only passes its dependencies to the base class; this provider uses none of them itself.
        /// </summary>
        public SkuColorQualityTemplateUiModelGridOptionsProvider(
            IColibriLoggerSingleton logger,
            IPropertyTypeCache propertyTypeCache,
            FilterOptionFactory filterOptionFactory)
            : base(
                logger,
                propertyTypeCache,
                filterOptionFactory)
        {
        }

        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            // Column order in the grid follows this list. Name, Owner and ModifiedAt can be sorted
            // and filtered, with ModifiedAt treated as a date.
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new()
            {
                NameColumn(),
                OwnerColumn(),
                ModifiedAtColumn(),
                StartJobColumn()
            };

            return columnDefinitions;
        }

        private static ColumnDefiniton NameColumn()
        {
            // Column names come from nameof, so renaming the model property renames the column
            // with it.
            return new ColumnDefiniton
            {
                name = nameof(SkuColorQualityTemplateUiModel.Name),
                displayName = LiteralsResx.NAME,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true
            };
        }

        private static ColumnDefiniton OwnerColumn()
        {
            return new ColumnDefiniton
            {
                name = nameof(SkuColorQualityTemplateUiModel.Owner),
                displayName = LiteralsResx.USER,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true
            };
        }

        private static ColumnDefiniton ModifiedAtColumn()
        {
            return new ColumnDefiniton
            {
                name = nameof(SkuColorQualityTemplateUiModel.ModifiedAt),
                displayName = LiteralsResx.MODIFICATION_DATE,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                DataType = UiGridDataType.Date
            };
        }

        private static ColumnDefiniton StartJobColumn()
        {
            // The StartJobModel value is rendered through the HTML button template rather than as
            // text. The column is capped at 150 pixels wide, and its tooltip repeats the header
            // text.
            return new ColumnDefiniton
            {
                name = nameof(SkuColorQualityTemplateUiModel.StartJobModel),
                displayName = LiteralsResx.StartJob,
                cellTooltip = LiteralsResx.StartJob,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/startJobButtonCell.html",
                maxWidth = 150
            };
        }
    }
}
