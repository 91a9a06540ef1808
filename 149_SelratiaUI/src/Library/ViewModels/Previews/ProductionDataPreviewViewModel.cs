/*
 * Exposes a list of production records for a preview, together with a count derived from it.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    public class ProductionDataPreviewViewModel : RamphastosViewModel
    {
        private readonly IColibriLogger logger;

        public string Name;
        private IList<ProductionData> productionDatas;
        public ProductionDataPreviewViewModel(IColibriLogger logger)
        {
            this.logger = logger;
            WatchPropertyChanges = false;
        }

        public IList<ProductionData> ProductionDatas
        {
            get => productionDatas;
            set
            {
                SetValue(ref productionDatas, value, nameof(ProductionDatas));
                // CustomPropertiesCount is computed from this list, so its change is announced
                // here too.
                OnPropertyChanged(nameof(CustomPropertiesCount));
            }
        }

        /// <summary>
        /// Counts only the first record's custom properties. A null or empty list, a null first
        /// record or null CustomProperties give 0; a first record with 5 properties gives 5,
        /// whatever the others hold.
        /// </summary>
        public int CustomPropertiesCount => ProductionDatas == null || ProductionDatas.Count == 0 || ProductionDatas[0]?.CustomProperties == null ? 0 : ProductionDatas[0].CustomProperties.Count;
    }
}
