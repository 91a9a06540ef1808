/*
 * Supplies the target step of the colour quality wizard by delegating to one of two child view
 * models: a strip chart definition for CMYK jobs, or a single and multi target selection with
 * averaging for the other job types it handles. InitializeAsync and OnEnterStepAsync load a
 * ColorQuality, create a default target if it has none, and choose the active child as
 * TargetSelectionViewModel. Measurements, validation and step exit are then forwarded to that
 * child. Entering, exiting and validating share one lock, so they never run at the same time.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Microsoft.Extensions.Configuration;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.Interfaces;
using Selratia.Ui.StripChartDefinition.Main.ViewModels;
using Selratia.Ui.Widgets.SingleAndMultiTargetSelection.ViewModels;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

public class ColorQualityWizardTargetViewModel : ColibriViewModel, IColorQualityWizardStep, IDisposable
{
    private readonly StripChartDefinitionViewModel stripChartDefinitionViewModel;
    private readonly SingleAndMultiTargetSelectionWithAveragingViewModel singleAndMultiTargetSelectionWithAveragingViewModel;
    private readonly IColibriLoggerSingleton logger;
    private readonly IJobTargetFactory jobTargetFactory;

    public ColorQualityWizardTargetViewModel(StripChartDefinitionViewModel aStripChartDefinitionViewModel, SingleAndMultiTargetSelectionWithAveragingViewModel aSingleAndMultiTargetSelectionWithAveragingViewModel,
      IColibriLoggerSingleton logger, IJobTargetFactory jobTargetFactory, IWhiteLabelService whiteLabelService) {
        this.WatchPropertyChanges = true;
        this.stripChartDefinitionViewModel = aStripChartDefinitionViewModel;
        this.singleAndMultiTargetSelectionWithAveragingViewModel = aSingleAndMultiTargetSelectionWithAveragingViewModel;
        this.logger = logger;
        this.jobTargetFactory = jobTargetFactory;
        // In the global settings context the title reads "<ColorQuality> -
        // <ColorQualityDefaultTarget>". Outside it, only the target selection literal is used, and
        // every part is passed through the white label service.
        var title = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorQualityDefaultTarget) : whiteLabelService.Whiten(LiteralsResx.ColorQualityTargetSelection);
        this.SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorQuality) + " - " + title : title;
    }

    public async Task InitializeAsync(ColorQuality newColorQuality) {
        this.ColorQuality = newColorQuality ?? throw new ArgumentNullException(nameof(newColorQuality));

        // The child is initialised according to this switch, while SelectByJobType picks the
        // active child through the JobType predicates in TryGetViewModelFieldByJobType. A type
        // handled here that none of those predicates matches ends with a null
        // TargetSelectionViewModel.
        switch (this.ColorQuality.JobTypeEnum) {
            case JobTypeEnum.Cmyk:
                // The target has to exist before the children are initialised, because they are
                // given ColorQuality.Target.
                this.CreateTargetIfNeeded();
                this.SelectByJobType();
                await this.stripChartDefinitionViewModel.InitializeAsync();
                break;
            case JobTypeEnum.Industrial:
            case JobTypeEnum.SingleMultiColor:
            case JobTypeEnum.Multi:
            case JobTypeEnum.Unknown:
            case JobTypeEnum.CanMatch:
                this.CreateTargetIfNeeded();
                this.SelectByJobType();
                await this.singleAndMultiTargetSelectionWithAveragingViewModel.InitAsync(this.ColorQuality.Settings.LimitTemplate,
                  this.ColorQuality.DefaultCondition, () => this.ColorQuality.Conditions, this.ColorQuality.Target,
                  ColorQuality.JobType, this.ColorQuality.Settings, this.ColorQuality.IsTemplate, this.ColorQuality.Settings.JobAttributeSettings);
                break;
            // The error message is set and the selection cleared before throwing, so the step
            // shows the undefined job type message instead of a stale child.
            case JobTypeEnum.Undefined:
                this.SelectUndefinedJob();
                throw new UndefinedJobTypeException();
            case JobTypeEnum.ScannerColorQuality:
                throw new NotImplementedException();
            default:
                throw new NotImplementedException($"Unknown JobType: {ColorQuality.JobTypeEnum}");
        }
    }

    /// <summary>
    /// Both children are updated whatever the job type, so the inactive one stays consistent if the
    /// job type changes later.
    /// </summary>
    public void UpdateVisibility(JobVisibilitySettings jobVisibilitySettingsContainer) {
        this.singleAndMultiTargetSelectionWithAveragingViewModel.UpdateVisibility(jobVisibilitySettingsContainer);
        this.stripChartDefinitionViewModel.UpdateVisibility(jobVisibilitySettingsContainer);
    }

    /// <summary>
    /// Only a ColorQuality without a TargetOid gets a new target. It is built by the factory for
    /// the current job type with no source and an empty list, using the default condition.
    /// </summary>
    private void CreateTargetIfNeeded() {
        if (this.ColorQuality.TargetOid != null) {
            return;
        }

        logger.Debug("No target found. Creating a new one.");
        var newTarget = jobTargetFactory.CreateTarget(ColorQuality.JobTypeEnum, null, [],
          ColorQuality.DefaultCondition);
        this.ColorQuality.SetTarget(newTarget);
    }

    public ITargetDefinitionViewModel TargetSelectionViewModel {
        get => this.targetSelectionViewModel;
        private set => this.SetValue(ref this.targetSelectionViewModel, value);
    }
    private ITargetDefinitionViewModel targetSelectionViewModel;

    public string ErrorMessage {
        get => this.errorMessage;
        private set => this.SetValue(ref this.errorMessage, value);
    }
    [DoNotSerializeToUi]
    public ColorQuality ColorQuality { get; private set; }

    public string SettingsTitle {
        get => this.settingsTitle;
        set => this.SetValue(ref this.settingsTitle, value);
    }
    private string errorMessage;
    private string settingsTitle;

    private void SelectByJobType() {
        this.ErrorMessage = null;
        this.TargetSelectionViewModel = TryGetViewModelFieldByJobType();
    }

    private void SelectUndefinedJob() {
        this.ErrorMessage = LiteralsResx.UndefinedJobType;
        this.TargetSelectionViewModel = null;
    }

    /// <summary>
    /// Disposes both child view models, so neither may be used after this step is disposed.
    /// </summary>
    public void Dispose() {
        this.logger.DebugFormat("{0}.{1}", this.GetType(), nameof(this.Dispose));
        this.stripChartDefinitionViewModel.Dispose();
        this.singleAndMultiTargetSelectionWithAveragingViewModel.Dispose();
    }

    private readonly object enterExitValidLocker = new();

    /// <summary>
    /// Returns false when no ColorQuality or job type is loaded, or when no child matches the job
    /// type. Otherwise the matching child judges the given ColorQuality. The lock stops validation
    /// from overlapping a step enter or exit that is swapping the ColorQuality.
    /// </summary>
    public bool IsValid(ColorQuality aColorQuality) {
        lock (this.enterExitValidLocker) {
            return this.TryGetViewModelFieldByJobType()?.IsValid(aColorQuality) ?? false;
        }
    }

    /// <summary>
    /// Industrial jobs go to the single and multi target view, which InitializeAsync sets up for them.
    /// </summary>
    private ITargetDefinitionViewModel TryGetViewModelFieldByJobType() {
        if (this.ColorQuality?.JobType == null) {
            return null;
        }

        // The checks run in order, so a job type that is both single or multi colour or industrial
        // and CMYK goes to the single and multi target view.
        if (this.ColorQuality.JobType.IsSingleMultiColor()
          || this.ColorQuality.JobType.IsIndustrial()) {
            return this.singleAndMultiTargetSelectionWithAveragingViewModel;
        }

        if (this.ColorQuality.JobType.IsCmyk()) {
            return this.stripChartDefinitionViewModel;
        }

        this.logger.ErrorFormat("Could not find a view-model for job type '{0}'.", this.ColorQuality.JobType);

        return null;
    }

    public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList,
      SpectroPipelineSourceEnum spectroPipelineSourceEnum) {
        // Only the first sample is checked. If the list is empty or that sample has no
        // measurements, an unhandled result naming this type is returned, and the child is not
        // called.
        if (sampleList.Count <= 0 || !(sampleList[0].Measurements?.Count > 0)) {
            this.logger.Warn("No measurements arrived.");

            return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = this.GetType() };
        }

        // The measurement goes to the currently active child. If no child is selected, the null
        // result is turned into an exception.
        var res = this.targetSelectionViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);

        if (res == null) {
            throw new NullReferenceException(nameof(this.targetSelectionViewModel));
        }

        return res;
    }

    /// <summary>
    /// Same delegation as for measurements, without the empty check. It throws when no child is
    /// active.
    /// </summary>
    public override MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMetaData) {
        var res = this.targetSelectionViewModel?.MeasurementMetaDataReceived(measurementMetaData);

        if (res == null) {
            throw new NullReferenceException(nameof(this.targetSelectionViewModel));
        }

        return res;
    }

    public Task OnEnterStepAsync(ColorQuality aColorQuality) {
        lock (this.enterExitValidLocker) {
            // The branch depends on the job type of the ColorQuality already held, before the
            // argument replaces it. For CMYK only the strip chart is re-entered with the new data.
            // Every other type goes through a full InitializeAsync.
            if (this.ColorQuality.JobType.IsCmyk()) {
                this.SelectByJobType();

                this.ColorQuality = aColorQuality ?? throw new ArgumentNullException(nameof(aColorQuality));

                this.stripChartDefinitionViewModel.OnEnter(this.ColorQuality.Settings.LimitTemplate,
                  this.ColorQuality.DefaultCondition, () => this.ColorQuality.Conditions, this.ColorQuality.Target,
                  this.ColorQuality.JobType, this.ColorQuality.IsTemplate, this.ColorQuality.Settings.JobAttributeSettings, this.ColorQuality.Settings.TemplateData.JobVisibilitySettings);

                return Task.CompletedTask;
            }
            else {
                return this.InitializeAsync(aColorQuality);
            }
        }
    }

    public Task OnExitStepAsync() {
        lock (this.enterExitValidLocker) {
            // The child reports whether target or substrate changed while the step was open. There
            // must be an active child, or this throws.
            var wasTargetAndSubstrateChanged = (this.targetSelectionViewModel
              ?? throw new NullReferenceException(nameof(this.targetSelectionViewModel))).OnExitStep();

            // Explicitly call the update of the target properties, because of the condition switch in the facts creation of the target properties of the assessments
            this.ColorQuality.UpdateTargetProperties();

            // Evaluations are deleted only when the target or substrate changed. The target
            // properties above are updated in both cases.
            if (!wasTargetAndSubstrateChanged) {
                return Task.CompletedTask;
            }

            logger.Debug("Target and/or substrate has been changed. We have to delete all evaluations!");
            this.ColorQuality.DeleteEvaluations();

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Only the strip chart child gets the attribute settings; the single and multi target child is
    /// not updated here.
    /// </summary>
    public void UpdateSettings(JobSettings colorQualitySettings) {
        this.stripChartDefinitionViewModel.UpdateAttributeSettings(colorQualitySettings.JobAttributeSettings);
    }
}
