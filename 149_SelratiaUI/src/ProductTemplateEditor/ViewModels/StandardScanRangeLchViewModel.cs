/*
 * Exposes the three CIELch scan ranges (L, C and H) of a product template and keeps the template's
 * count of standards current when they change. Assigning the template removes earlier
 * subscriptions, binds the three ranges from the template data and subscribes to the Steps value
 * of each. A Steps change marks the template data modified, makes the template recompute its
 * standards and tells the parent StandardsViewModel to announce the new count.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using ObriLin.Core.Notification;
using System;
using System.Threading.Tasks;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels
{
    /// <summary>
    /// Viewmodel for the CIELch color recipe mode, containing the color search parameters.
    /// </summary>
    public class StandardScanRangeLchViewModel : ColibriViewModel, IDisposable
    {
        /// <summary>
        /// Collects the Steps subscriptions of the three ranges so a new template or Dispose can
        /// drop them all at once.
        /// </summary>
        private readonly PropertyChangedHandlerManager propertyChangedHandlerManager;

        public StandardScanRangeLchViewModel()
        {
            WatchPropertyChanges = true;
            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
        }

        #region Initialization
        /// <summary>
        /// The template is stored before the parent, and TriggerUpdateNumStandards uses both.
        /// Task.Delay(0) returns a completed task, so the method finishes without waiting.
        /// </summary>
        public async Task InitAsync(ProductTemplate newProductTemplate, StandardsViewModel newStandardsViewModel)
        {
            ProductTemplate = newProductTemplate;
            standardsViewModel = newStandardsViewModel;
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

                // The LCh range values come from the template data, and each assignment raises a
                // change through SetValue.
                CieLchScanCieLRange = ProductTemplate.ProductTemplateData.LchScanRangeL;
                CieLchScanCieCRange = ProductTemplate.ProductTemplateData.LchScanRangeC;
                CieLchScanCieHRange = ProductTemplate.ProductTemplateData.LchScanRangeH;

                // Only a change of Steps leads to a recount; other range members are not observed.
                propertyChangedHandlerManager.AddPropertyChangedHandler(CieLchScanCieLRange,
                    nameof(CieLchScanCieLRange.Steps),
                    TriggerUpdateNumStandards);

                propertyChangedHandlerManager.AddPropertyChangedHandler(CieLchScanCieCRange,
                    nameof(CieLchScanCieCRange.Steps),
                    TriggerUpdateNumStandards);

                propertyChangedHandlerManager.AddPropertyChangedHandler(CieLchScanCieHRange,
                    nameof(CieLchScanCieHRange.Steps),
                    TriggerUpdateNumStandards);
            }
        }
        #endregion

        #region Range properties

        private LabRange cieLchScanCieLRange;
        public LabRange CieLchScanCieLRange
        {
            get => cieLchScanCieLRange;
            private set => SetValue(ref cieLchScanCieLRange, value);
        }

        private LabRange cieLchScanCieCRange;
        public LabRange CieLchScanCieCRange
        {
            get => cieLchScanCieCRange;
            private set => SetValue(ref cieLchScanCieCRange, value);
        }

        private LabRange cieLchScanCieHRange;
        public LabRange CieLchScanCieHRange
        {
            get => cieLchScanCieHRange;
            private set => SetValue(ref cieLchScanCieHRange, value);
        }
        #endregion

        /// <summary>
        /// Ends the Steps subscriptions held by the manager for the current template.
        /// </summary>
        public void Dispose()
        {
            propertyChangedHandlerManager.Dispose();
        }

        /// <summary>
        /// Steps run in this order so the data is flagged Modified and the count is recomputed
        /// before the parent announces it.
        /// </summary>
        private void TriggerUpdateNumStandards()
        {
            ProductTemplate.ProductTemplateData.TrackingState = Domain.Abstractions.Tracking.TrackingState.Modified;
            ProductTemplate.UpdateNumStandards();
            standardsViewModel.NotifyNumStandardsChange();
        }
    }
}
