/*
 * Extends the target selection step so that received substrate and target measurements are
 * collected and averaged in a modal dialog before they are assigned. The two overridden TryToAdd
 * hooks route each received measurement to TryToAverageSubstrate or TryToAverageTarget. If the
 * averaging modal is not on top, a new TargetOrSubstrateAveragingViewModel is created and the
 * dialog is pushed; otherwise the measurement goes into the session already open. Confirming turns
 * the averaged over-white/over-black model into a JobMeasurement and passes it to SetNewTarget or
 * SetSubstrate. Confirming and cancelling both dispose the averaging session. IsValid runs the
 * step validation and shows its warnings.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using Selratia.Domain.Abstractions;
using Selratia.Domain;
using Selratia.Domain.DbEntities.SampleAggregate;
using Newtonsoft.Json;
using Selratia.Domain.DomainMethods.ColorQualityAggregate.Jobs;

namespace Selratia.Ui.Widgets.SingleAndMultiTargetSelection.ViewModels
{
    public class SingleAndMultiTargetSelectionWithAveragingViewModel : SingleAndMultiTargetSelectionViewModel
    {
        /// <summary>
        /// Used both to set up each averaging session and to build job measurement data from the
        /// averaged spectra.
        /// </summary>
        private readonly OverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
        /// <summary>
        /// Kept as a field even though it is also passed to the base class, because IsValid calls
        /// it directly.
        /// </summary>
        private readonly IColorQualityUiValidationService colorQualityUiValidationService;

        public SingleAndMultiTargetSelectionWithAveragingViewModel(
            IColibriLoggerSingleton logger,
            ILibraryUiService libraryUiService,
            IJobMeasurementFactory jobMeasurementFactory,
            IJobTargetUiService jobTargetUiService,
            IWhiteLabelService whiteLabelService,
            IJobSubstrateFactory jobSubstrateFactory,
            IDataBrowserBizService dataBrowserBizService,
            IPropertyTypeService propertyTypeService,
            IObjectFactory objectFactory,
            IPropertyFactory propertyFactory,

            OverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
            IColorQualityUiValidationService colorQualityUiValidationService,
            IColorQualityUiService colorQualityUiService,
            IHubShadeService hubShadeService,
            TemplateDataAdjuster templateDataAdjuster) :
            base(logger, libraryUiService, jobMeasurementFactory, jobTargetUiService, whiteLabelService, jobSubstrateFactory, dataBrowserBizService, propertyTypeService, objectFactory, propertyFactory,colorQualityUiValidationService,colorQualityUiService,hubShadeService,templateDataAdjuster)
        {
            this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
            this.colorQualityUiValidationService = colorQualityUiValidationService;
        }


        /// <summary>
        /// OnExitStep runs first on every call, even when validation then fails. Custom properties
        /// are validated only for non-template color qualities. Example: a template with invalid
        /// custom properties still reaches the service check. Every warning the service returns is
        /// shown, whether the result is valid or not.
        /// </summary>
        public override bool IsValid(ColorQuality aColorQuality)
        {
            OnExitStep();

            if (!aColorQuality.IsTemplate && !ValidateCustomProperties())
                return false;
            
            bool isValid = colorQualityUiValidationService.IsSingleAndMultiTargetSelectionWithAveragingStepValid(aColorQuality, out List<ColibriWarning> colibriWarnings);

            foreach (var colibriWarning in colibriWarnings)
                ShowMessage(colibriWarning.Description, colibriWarning.Name);

            return isValid;
        }

        /// <summary>
        /// Substrate measurements always go through averaging, because this override does not call
        /// the base implementation.
        /// </summary>
        protected override MeasurementReceivedHandler TryToAddReceivedMeasurementToSubstrate(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            return TryToAverageSubstrate(sampleList, spectroPipelineSourceEnum);
        }

        protected override MeasurementReceivedHandler TryToAddReceivedMeasureToTarget(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            return TryToAverageTarget(sampleList, spectroPipelineSourceEnum);
        }

        /// <summary>
        /// True only when the topmost modal on the root's modal stack is an averaging dialog. A
        /// null anywhere in the chain yields false: a root that is not a modal stack provider, a
        /// missing stack, or no modal at all.
        /// </summary>
        private bool AverageMeasurementModalVisible =>
            (Root as IModalStackProvider)?
            .ModalStackViewModel?
            .GetTopModal()
            ?.ModalDialogViewModel is IModalAverageTargetOrSubstrateMeasurementsDialogViewModel;

        /// <summary>
        /// The averaging session in progress. It is null after StopMeasurementsAveragingModal and
        /// stays null until the next create.
        /// </summary>
        private TargetOrSubstrateAveragingViewModel _targetOrSubstrateAveragingViewModel;

        [DoNotSerializeToUi]
        public TargetOrSubstrateAveragingViewModel TargetOrSubstrateAveragingViewModel
        {
            get => _targetOrSubstrateAveragingViewModel;
            private set => _targetOrSubstrateAveragingViewModel= value;
        }

        /// <summary>
        /// Tolerates a null session, so the skip path and both dialog callbacks can call it.
        /// </summary>
        private void StopMeasurementsAveragingModal()
        {
            TargetOrSubstrateAveragingViewModel?.Dispose();
            TargetOrSubstrateAveragingViewModel = null;
        }

        /// <summary>
        /// Visibility is read once, before anything is created, so the same answer decides both
        /// whether to start a new session and whether to push a dialog. If the averaging modal is
        /// already open, the measurement is added to the existing session and no second dialog is
        /// pushed.
        /// </summary>
        private MeasurementReceivedHandler TryToAverageTarget(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            var isAveragingModalVisible = AverageMeasurementModalVisible;

            if(!isAveragingModalVisible)
                CreateAndInitializeTargetOrSubstrateAveragingViewModel();

            // The measurement is handed to the session before the dialog is pushed, so the first
            // reading is already included when the dialog opens.
            MeasurementReceivedHandler result = TargetOrSubstrateAveragingViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);

            // This shortcut applies when the template skips the measurement property window and
            // averaging is not explicitly enabled (false or null). The average is assigned at
            // once, the session is ended, no dialog is shown, and a handled result naming this
            // type replaces the session's result.
            if (TemplateData.SkipMeasurementPropertyWindow && TemplateData.MeasurementAveragingEnabled != true)
            {
                SetAveragedMeasurementToSelectedTarget();
                StopMeasurementsAveragingModal();
                return new MeasurementReceivedHandler() {MeasurementWasHandled = true, ResponsibleObjectType = GetType()};
            }
          

            // Returning false from the OK callback keeps the dialog open. The cancel callback only
            // ends the session and closes.
            if(!isAveragingModalVisible)
                PushModalDialog(LiteralsResx.TARGET, TargetOrSubstrateAveragingViewModel,
                LiteralsResx.OK,
                LiteralsResx.CANCEL, 
                () =>
                {
                    // With too few measurements, the user gets a warning and can keep measuring in
                    // the same open dialog.
                    if (! TargetOrSubstrateAveragingViewModel.IsAveragedMeasurementValid())
                    {
                        DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
                        return false;
                    }

                    SetAveragedMeasurementToSelectedTarget();
                    StopMeasurementsAveragingModal();
                    return true;
                }, 
                () =>
                {
                    StopMeasurementsAveragingModal();
                    return true;
                }, ModalDialogSize.Large);

            return result;
        }

        /// <summary>
        /// Follows the same flow as TryToAverageTarget but has no skip shortcut. When no averaging
        /// modal is open, a substrate measurement always opens the dialog, and OK assigns the
        /// average to the substrate.
        /// </summary>
        private MeasurementReceivedHandler TryToAverageSubstrate(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            var isAveragingModalVisible = AverageMeasurementModalVisible;

            if(!isAveragingModalVisible)
                CreateAndInitializeTargetOrSubstrateAveragingViewModel();

            MeasurementReceivedHandler result = TargetOrSubstrateAveragingViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
            
            if(!isAveragingModalVisible)
                PushModalDialog(LiteralsResx.SUBSTRATE, TargetOrSubstrateAveragingViewModel,
                LiteralsResx.OK,
                LiteralsResx.CANCEL, 
                () =>
                {
                    if (! TargetOrSubstrateAveragingViewModel.IsAveragedMeasurementValid())
                    {
                        DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
                        return false;
                    }

                    SetAveragedMeasurementToSubstrate();
                    StopMeasurementsAveragingModal();
                    return true;
                }, 
                () =>
                {
                    StopMeasurementsAveragingModal();
                    return true;
                }
                , ModalDialogSize.Large);

            return result;
        }

        /// <summary>
        /// Throws NullReferenceException with a message when JobTarget, its ColorQuality, settings
        /// or template data is null. A JobTarget of another type fails the cast instead.
        /// </summary>
        private void CreateAndInitializeTargetOrSubstrateAveragingViewModel()
        {
            var jobTemplateData = ((AbstractJobSequence)JobTarget)?.ColorQuality?.Settings?.TemplateData ?? throw new NullReferenceException("template data is null");
            // Any earlier session is disposed before it is replaced, so it is never simply
            // dropped.
            TargetOrSubstrateAveragingViewModel?.Dispose();
            TargetOrSubstrateAveragingViewModel = ObjectFactory.Create<TargetOrSubstrateAveragingViewModel>();

            // Unset template values default to averaging off, all over-white measurements first,
            // and a minimum of 3 measurements; the maximum is passed through as stored. Example: a
            // template with only MinimumNumberOfMeasurementsToAverage = 5 starts with averaging
            // off, over-white first and a minimum of 5.
            TargetOrSubstrateAveragingViewModel.Initialize(
                jobTemplateData.OverBlackMeasurementMandatory,
                jobTemplateData.MeasurementAveragingEnabled ?? false,
                jobTemplateData.AllOverWhiteMeasurementsFirst ?? true,
                jobTemplateData.MinimumNumberOfMeasurementsToAverage ?? 3,
                jobTemplateData.MaximumNumberOfMeasurementsToAverage,
                StdIlluminantObserver.TryFromIllAndObs(((AbstractJobSequence)JobTarget).ColorQuality.DefaultCondition.StdIlluminant, ((AbstractJobSequence)JobTarget).ColorQuality.DefaultCondition.StdObserver),
                overWhiteAndBlackModelConverter, Condition);
        }

        /// <summary>
        /// The null check matters on the skip path, which reaches this method without the OK
        /// callback's validity check. Without an average, it warns and assigns nothing.
        /// </summary>
        private void SetAveragedMeasurementToSelectedTarget()
        {
            if (TargetOrSubstrateAveragingViewModel?.AveragedMeasurement == null)
            {
                DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
                return;
            }

            DisplayToastrSuccessMessage(LiteralsResx.AverageMeasurementSuccessfullyAssignedToTarget);
            var jobMeasurement = CreateJobMeasurementFromOverWhiteAndBlackModel(TargetOrSubstrateAveragingViewModel.AveragedMeasurement, MeasurementClassification.Target);
            SetNewTarget(jobMeasurement);
        }

        /// <summary>
        /// Requires a live session: it is called only from the substrate dialog's OK callback,
        /// before StopMeasurementsAveragingModal clears the session.
        /// </summary>
        private void SetAveragedMeasurementToSubstrate()
        {
            if (TargetOrSubstrateAveragingViewModel.AveragedMeasurement == null)
            {
                DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
                return;
            }

            DisplayToastrSuccessMessage(LiteralsResx.AverageMeasurementSuccessfullyAssignedToSubstrate);
            var jobMeasurement = CreateJobMeasurementFromOverWhiteAndBlackModel(TargetOrSubstrateAveragingViewModel.AveragedMeasurement, MeasurementClassification.Substrate);
            SetSubstrate(jobMeasurement);
        }

        /// <summary>
        /// Uses the over-white spectrum's FactsCondition as the job condition, no thickness, and
        /// the template's default Kubelka-Munk boundary condition. The over-black model is included
        /// according to HasOverBlackMeasurement.
        /// </summary>
        private JobMeasurement CreateJobMeasurementFromOverWhiteAndBlackModel(IOverWhiteAndBlackModel measurement, MeasurementClassification measurementClassification)
        {
            return CreateJobMeasurement(measurementClassification, measurement.HasOverBlackMeasurement, measurement.OverWhiteModel, measurement.OverBlackModel, measurement.OverWhiteModel.FactsCondition, null, TemplateData.DefaultKubelkaMunkBoundaryCondition);
        }

        /// <summary>
        /// Checks the classification, the over-white spectrum and the condition up front;
        /// optionalOverBlackSpectrum is not checked. The converter builds the measurement data.
        /// Apart from thickness and boundary condition, the factory receives null for the other
        /// optional arguments and an empty custom property dictionary.
        /// </summary>
        private JobMeasurement CreateJobMeasurement(MeasurementClassification measurementClassification, bool addOverBlack, ISingleMeasurementModel overWhiteSpectrum, ISingleMeasurementModel optionalOverBlackSpectrum, IFactsCondition jobCondition, double? thicknessInMm, SeSampleKind? kubelkaMunkBoundaryCondition)
        {
            Check.ArgumentNullCheck(measurementClassification, nameof(measurementClassification), nameof(CreateJobMeasurement));
            Check.ArgumentNullCheck(overWhiteSpectrum, nameof(overWhiteSpectrum), nameof(CreateJobMeasurement));
            Check.ArgumentNullCheck(jobCondition, nameof(jobCondition), nameof(CreateJobMeasurement));

            var jobMeasurementData = overWhiteAndBlackModelConverter.CreateJobMeasurementData(addOverBlack, overWhiteSpectrum, optionalOverBlackSpectrum, jobCondition);
            return JobMeasurementFactory.Create(jobMeasurementData, null, thicknessInMm, null, measurementClassification, null, null, null, null, null, null, kubelkaMunkBoundaryCondition, null, new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(), null);
        }
    }
}
