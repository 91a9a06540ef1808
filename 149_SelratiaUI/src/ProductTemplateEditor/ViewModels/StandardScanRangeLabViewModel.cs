/*
 * Exposes the three CIELab scan ranges of a product template for editing and keeps the template's
 * count of standards in step with them. Setting the template drops earlier subscriptions, binds
 * the L, a and b ranges, and watches the Steps value of each. When any Steps value changes, the
 * template data is marked modified, the template recomputes its standards and the parent
 * StandardsViewModel is told about the new count.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using ObriLin.Core.Notification;
using System;
using System.Threading.Tasks;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels
{
    /// <summary>
    /// Viewmodel for the CIELab color recipe mode, containing the color search parameters.
    /// </summary>
    public class StandardScanRangeLabViewModel : ColibriViewModel, IDisposable
    {
        /// <summary>
        /// Holds the Steps subscriptions on the three ranges so they can be removed together on a
        /// template change or on Dispose.
        /// </summary>
        private readonly PropertyChangedHandlerManager propertyChangedHandlerManager;

        public StandardScanRangeLabViewModel()
        {
            WatchPropertyChanges = true;
            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
        }

        #region Initialization
        /// <summary>
        /// TriggerUpdateNumStandards needs both the template and the parent, which are set here in
        /// that order. Task.Delay(0) is already complete, so nothing here actually waits.
        /// </summary>
        public async Task InitAsync(ProductTemplate newProductTemplate, StandardsViewModel parent)
        {
            ProductTemplate = newProductTemplate;
            standardsViewModel = parent;
            await Task.Delay(0).ConfigureAwait(false);
        }
        #endregion

        #region Private model
        StandardsViewModel standardsViewModel;
        private ProductTemplate productTemplate;
        private ProductTemplate ProductTemplate
        {
            get
            {
                return productTemplate;
            }
            set
            {
                productTemplate = value;
                // Handlers from an earlier template are dropped first; without template data no
                // ranges are bound and no handlers are added.
                propertyChangedHandlerManager.RemoveAllHandlers();
                if (ProductTemplate.ProductTemplateData == null)
                {
                    return;
                }

                // The range values from the template data are exposed for binding; SetValue raises
                // the change for each.
                CieLabScanCieLRange = ProductTemplate.ProductTemplateData.LabScanRangeL;
                CieLabScanCieARange = ProductTemplate.ProductTemplateData.LabScanRangeA;
                CieLabScanCieBRange = ProductTemplate.ProductTemplateData.LabScanRangeB;

                // Only Steps changes trigger a recount; other changes to a range are not watched
                // here.
                propertyChangedHandlerManager.AddPropertyChangedHandler(CieLabScanCieLRange,
                    nameof(CieLabScanCieLRange.Steps),
                    TriggerUpdateNumStandards);

                propertyChangedHandlerManager.AddPropertyChangedHandler(CieLabScanCieARange,
                    nameof(CieLabScanCieARange.Steps),
                    TriggerUpdateNumStandards);

                propertyChangedHandlerManager.AddPropertyChangedHandler(CieLabScanCieBRange,
                    nameof(CieLabScanCieBRange.Steps),
                    TriggerUpdateNumStandards);
            }
        }
        #endregion

        #region Range properties

        private LabRange cieLabScanCieLRange;
        public LabRange CieLabScanCieLRange
        {
            get => cieLabScanCieLRange;
            private set => SetValue(ref cieLabScanCieLRange, value);
        }

        private LabRange cieLabScanCieARange;
        public LabRange CieLabScanCieARange
        {
            get => cieLabScanCieARange;
            private set => SetValue(ref cieLabScanCieARange, value);
        }

        private LabRange cieLabScanCieBRange;
        public LabRange CieLabScanCieBRange
        {
            get => cieLabScanCieBRange;
            private set => SetValue(ref cieLabScanCieBRange, value);
        }
        #endregion

        /// <summary>
        /// Disposing the manager ends the Steps subscriptions made for the current template.
        /// </summary>
        public void Dispose()
        {
            propertyChangedHandlerManager.Dispose();
        }

        /// <summary>
        /// Order matters: the data is marked Modified, the template recomputes its number of
        /// standards, and only then is the parent notified, so it reads the updated count.
        /// </summary>
        private void TriggerUpdateNumStandards()
        {
            ProductTemplate.ProductTemplateData.TrackingState = Domain.Abstractions.Tracking.TrackingState.Modified;
            ProductTemplate.UpdateNumStandards();
            standardsViewModel.NotifyNumStandardsChange();
        }
    }
}
