/*
 * Keeps a snapshot of one production record for a preview. The nine public properties have private
 * setters, so Initialize is the only way to fill them. It copies each value from a
 * ProductionDataForPreview, and each assignment goes through SetValue with the property's name.
 */
using System;
using Selratia.Domain.DbEntities.JobAggregate;
using ObriLin.Core;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    public class ProductionDataForPreviewViewModel : RamphastosViewModel
    {
        private string name;
        private string colorPreview;
        private string colorantSet;
        private string user;
        private string can;
        private string productName;
        /// <summary>
        /// Total is the only non-string value; before Initialize it is 0, while the strings start
        /// as null.
        /// </summary>
        private float total;
        private string remark;
        private string orderNumber;

        public ProductionDataForPreviewViewModel()
        {
            // Set in the constructor, so the flag is already off when Initialize assigns the
            // properties.
            WatchPropertyChanges = false;
        }

        public string Name
        {
            get => name;
            private set => SetValue(ref name, value, nameof(Name)); 
        }

        public string ColorPreview
        {
            get => colorPreview;
            private set => SetValue(ref colorPreview, value, nameof(ColorPreview));
        }

        public string ColorantSet
        {
            get => colorantSet;
            private set => SetValue(ref colorantSet, value, nameof(ColorantSet));
        }

        public string User
        {
            get => user;
            private set => SetValue(ref user, value, nameof(User));
        }

        public string Can
        {
            get => can;
            private set => SetValue(ref can, value, nameof(Can));
        }

        public string ProductName
        {
            get => productName;
            private set => SetValue(ref productName, value, nameof(ProductName));
        }

        public float Total
        {
            get => total;
            private set => SetValue(ref total, value, nameof(Total));
        }

        public string Remark
        {
            get => remark;
            private set => SetValue(ref remark, value, nameof(Remark));
        }

        public string OrderNumber
        {
            get => orderNumber;
            private set => SetValue(ref orderNumber, value, nameof(OrderNumber));
        }

        /// <summary>
        /// Copies the values one by one in the order below, and can be called again to replace an
        /// earlier snapshot.
        /// </summary>
        public void Initialize(ProductionDataForPreview productionDataForPreview)
        {
            // Any exception is swallowed. With a null argument the first read throws and nothing
            // changes; if a later getter throws, properties assigned before it keep their new
            // values and the rest keep their old ones.
            try
            {
                ColorPreview = productionDataForPreview.ColorPreview;
                Name = productionDataForPreview.Name;
                ColorantSet = productionDataForPreview.ColorantSet;
                User = productionDataForPreview.User;
                Can = productionDataForPreview.Can;
                ProductName = productionDataForPreview.ProductName;
                Total = productionDataForPreview.Total;
                Remark = productionDataForPreview.Remark;
                OrderNumber = productionDataForPreview.OrderNumber;
            }
            catch (Exception)
            {
            }
        }
    }
}
