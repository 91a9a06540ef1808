/*
 * Groups the standards tab of the product template editor: a standards-selection child and Lab and
 * LCh scan-range children, all started from one template in InitAsync. The scan type is exposed as
 * a string, and setting it goes through BatchRecipeScanType and the template service, with
 * failures turned into a toast. NumStandards reads the template's count, and
 * NotifyNumStandardsChange is the hook that child views call after they change the standards.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System;
using System.Threading.Tasks;
using static Selratia.Domain.Localization.CustomizedLiterals;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels
{
    public class StandardsViewModel : ColibriViewModel
    {
        private readonly IColibriLogger log;
        private readonly IProductTemplateService productTemplateService;
        private ProductTemplateEditorBaseViewModel productTemplateEditorBaseViewModel;
        private StandardSelectionViewModel standardSelectionViewModel;
        private StandardScanRangeLabViewModel standardScanRangeLabViewModel;
        private StandardScanRangeLchViewModel standardScanRangeLchViewModel;

        public StandardsViewModel(
            IProductTemplateService productTemplateService,
            IColibriLogger log,
            StandardSelectionViewModel ssvm)
        {
            WatchPropertyChanges = true;
            this.log = log;
            this.productTemplateService = productTemplateService;

            // The selection child is injected, while the two scan-range children are created here
            // and receive this instance during InitAsync.
            StandardSelectionViewModel = ssvm;
            StandardScanRangeLabViewModel = new StandardScanRangeLabViewModel();
            StandardScanRangeLchViewModel = new StandardScanRangeLchViewModel();
            // ProductTemplate is still null here, so the first notification makes bindings read a
            // null NumStandards.
            NotifyNumStandardsChange();
        }

        /// <summary>
        /// Runs the children in order: the selection child gets the editor parent, and the
        /// scan-range children get this view model.
        /// </summary>
        public async Task InitAsync(ProductTemplate productTemplate, ProductTemplateEditorBaseViewModel parent)
        {
            ProductTemplate = productTemplate;
            productTemplateEditorBaseViewModel = parent;
            await StandardSelectionViewModel.InitAsync(ProductTemplate, productTemplateEditorBaseViewModel).ConfigureAwait(false);
            await StandardScanRangeLabViewModel.InitAsync(ProductTemplate, this).ConfigureAwait(false);
            await StandardScanRangeLchViewModel.InitAsync(ProductTemplate, this).ConfigureAwait(false);
        }

        public StandardSelectionViewModel StandardSelectionViewModel
        {
            get => standardSelectionViewModel;
            private set => SetValue(ref standardSelectionViewModel, value);
        }
        public StandardScanRangeLabViewModel StandardScanRangeLabViewModel
        {
            get => standardScanRangeLabViewModel;
            private set => SetValue(ref standardScanRangeLabViewModel, value);
        }
        public StandardScanRangeLchViewModel StandardScanRangeLchViewModel
        {
            get => standardScanRangeLchViewModel;
            private set => SetValue(ref standardScanRangeLchViewModel, value);
        }

        internal ProductTemplate ProductTemplate { get; set; }

        /// <summary>
        /// Null until InitAsync has set ProductTemplate, which lets bindings read it before
        /// initialization.
        /// </summary>
        public int? NumStandards => ProductTemplate?.NumStandards;

        public string ChosenScanType
        {
            // Reads through ProductTemplate without a null check, so it is valid only after
            // InitAsync.
            get => ProductTemplate.ProductTemplateData.BatchRecipeScanType.Type;

            // Setting goes through ChooseScanType, so an invalid value produces a toast and log
            // entry instead of an exception.
            set => ChooseScanType(value);
        }
        /// <summary>
        /// These constant strings are the values that ChosenScanType is compared with and set to,
        /// one per scan type.
        /// </summary>
        public string ScanTypeStandardList => BatchRecipeScanType.Standards.Type;
        public string ScanTypeLabScan => BatchRecipeScanType.LabScan.Type;
        public string ScanTypeLChScan => BatchRecipeScanType.LChScan.Type;
        public string StandardsLabel => Standards;


        /// <summary>
        /// Chooses the scan-type of this template from the string 'scanType'
        /// </summary>
        /// <param name="scanType">a string representation of the scan-type</param>
        private void ChooseScanType(string scanType)
        {
            try
            {
                // Any exception from converting the string or from the service call is caught
                // below, and the template is left as the service left it.
                var scanTypeConstant = BatchRecipeScanType.FromTypeString(scanType);
                productTemplateService.SetScanType(ProductTemplate, scanTypeConstant);

                log.Debug($"Chosen scan-type: {scanTypeConstant.Type}");

                // Re-raised after the scan type is set so bindings read the template's count
                // again.
                NotifyNumStandardsChange();
            }
            catch (Exception e)
            {
                // The toast text includes the rejected string and the exception text, formatted
                // into the localized message.
                CreateToastr(string.Format(LiteralsResx.CouldNotSetScanType01, scanType, e),
                    LiteralsResx.ERROR, Domain.Constants.ToastModel.ToastrTypeEnum.Error,
                    Domain.Constants.ToastModel.ToastrMessageTypeEnum.SimpleText);
                log.ErrorFormat("Could not set scan-type '{0}', {1}.", scanType, e);
            }
        }

        /// <summary>
        /// Notify Changes of <see cref="NumStandards"/>
        /// </summary>
        internal void NotifyNumStandardsChange()
        {
            // Only raises the notification; callers that change the standards recompute the count
            // first, as the add paths do with UpdateNumStandards.
            OnPropertyChanged(nameof(NumStandards));
        }
    }
}
