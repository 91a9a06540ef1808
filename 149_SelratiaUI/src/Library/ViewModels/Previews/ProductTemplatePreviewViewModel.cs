/*
 * Holds a product template for display in a preview; assigning ProductTemplateData goes through
 * SetValue, which is given the property name for change notification.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Localization;
using ObriLin.Core;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    public class ProductTemplatePreviewViewModel : RamphastosViewModel
    {
        /// <summary>
        /// A public field, not a property, formatted once from the two localized literals when the
        /// instance is built.
        /// </summary>
        public string NumberOfStandardsLabel = string.Format(LiteralsResx.NumberOf0, CustomizedLiterals.Standards);
        private ProductTemplate productTemplateData;

        public ProductTemplatePreviewViewModel()
        {
        }

        [SyncOnly("Name", "ModificationDate", "CreationDate", "Id", "NumStandards", nameof(ProductTemplateData))]
        public ProductTemplate ProductTemplateData 
        {
            get => productTemplateData;
            set => SetValue(ref productTemplateData, value, nameof(ProductTemplateData));
        }
    }
}
