/*
 * Keeps a list of per-condition child view models in step with the conditions of one ColorQuality
 * and lets the user add, delete and reorder them. Initialize must run first: it stores the color
 * quality and settings, picks a default illuminant/observer and builds the children through
 * UpdateConditionsFromColorQuality. Delete and reordering first write to the ColorQuality model,
 * then dispose every child and rebuild the whole list from the model; AddCondition only appends
 * one child. Each child gets the shared illuminantObservers list, filterJobCondition and read-only
 * flag, plus callbacks into Delete and the two sequence methods. After each change the
 * single-condition flag, the default flags and visibility are pushed down to the children again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.JobConditions.Models;
using ObriLin.Core.Checks;
using ObriLin.Core.Commands;
using static Selratia.Domain.Computation.ColorimetryGlobals;

namespace Selratia.Ui.Widgets.JobConditions.ViewModels
{
    public class JobConditionsViewModel : ColibriViewModel, IDisposable
    {
        private readonly IJobConditionFactory jobConditionFactory;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IColibriLoggerSingleton logger;
        private readonly IObjectFactory objectFactory;
        private readonly INamingService namingService;

        /// <summary>
        /// Starts as a copy of the status object's favoured list. Initialize may add the default
        /// pair, and each rebuild appends pairs found in conditions that are not yet listed. The
        /// same list instance is handed to every child view model.
        /// </summary>
        private List<StdIlluminantObserver> illuminantObservers;
        /// <summary>
        /// Resolved in Initialize and used by AddAConditionToColorQuality as the
        /// illuminant/observer of every new wildcard condition.
        /// </summary>
        private StdIlluminantObserver defaultIlluminantObserver;
        /// <summary>
        /// Rebuilt from the color quality's default condition on every
        /// UpdateConditionsFromColorQuality and shared by all children. Delete and the sequence
        /// methods copy its DefaultConditionOid back into the model before rebuilding, so the
        /// default chosen in the UI survives the rebuild.
        /// </summary>
        private FilterJobCondition filterJobCondition;
        /// <summary>
        /// True when the target has any measurement or the substrate has one. The value is passed
        /// to each child when it is created.
        /// </summary>
        private bool readOnlyFilterJobCondition;
        private ImprovedObservableCollection<JobConditionViewModel> jobConditionViewModels;
        private JobType currentJobType;
        private string settingsTitle;
        private bool hideJobSettings;
        private bool allowEditVisibilitySettings;

        public JobConditionsViewModel(
            IObjectFactory objectFactory,
            IColibriLoggerSingleton logger,
            IColibriStatusPoco colibriStatusPoco,
            IJobConditionFactory jobConditionFactory,
            IWhiteLabelService whiteLabelService,
            INamingService namingService)
        {
            this.objectFactory = objectFactory;
            this.logger = logger;
            JobConditionViewModels = new ImprovedObservableCollection<JobConditionViewModel>();
            // Copying the favoured list means later appends do not touch the status object's
            // collection.
            illuminantObservers = new List<StdIlluminantObserver>(colibriStatusPoco.DbFavouredStdIllObs);
            this.jobConditionFactory = jobConditionFactory;
            this.whiteLabelService = whiteLabelService;
            this.namingService = namingService;

            // In the global settings context the title becomes the whitened "ColorQuality -
            // ColorQualityDefaultCondition" text. Otherwise it is only the whitened condition
            // text.
            var textCondition =
                GlobalSettingsContext.GlobalSettingsContextActive
                    ? whiteLabelService.Whiten(LiteralsResx.ColorQualityDefaultCondition)
                    : whiteLabelService.Whiten(LiteralsResx.Condition);
            SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
                ? whiteLabelService.Whiten(LiteralsResx.ColorQuality) + " - " + textCondition
                : textCondition;
        }

        public void Initialize(
            bool isTemplate,
            ColorQuality colorQuality,
            JobAttributeSettings jobAttributeSettings,
            JobVisibilitySettings jobVisibilitySettings)
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(Initialize));
            // The job type is set first because AllowMultipleConditions depends on it, and the
            // rebuild at the end reads that flag.
            CurrentJobType = colorQuality.JobType;
            IsTemplate = isTemplate;
            CurrentColorQuality = colorQuality;
            CurrentJobAttributeSettings = jobAttributeSettings;
            CurrentJobVisibilitySettings = jobVisibilitySettings;

            // The first favoured entry flagged IsDefault wins. If none is flagged, the pair is
            // built from the Illuminant and Observer globals and appended when no entry has the
            // same illuminant and observer.
            defaultIlluminantObserver = illuminantObservers.FirstOrDefault(illuminantObserver => illuminantObserver.IsDefault);
            if (defaultIlluminantObserver == null)
            {
                defaultIlluminantObserver =
                    StdIlluminantObserver.TryFromIllAndObs(Illuminant, Observer);
                if (illuminantObservers.FirstOrDefault(illuminantObserver =>
                        illuminantObserver.Illuminant == defaultIlluminantObserver.Illuminant &&
                        illuminantObserver.Observer == defaultIlluminantObserver.Observer) == null)
                {
                    illuminantObservers = new List<StdIlluminantObserver>(illuminantObservers);
                    illuminantObservers.Add(defaultIlluminantObserver);
                }
            }

            // Templates always allow editing visibility; other jobs need the user permission. The
            // flag is only ever set to true here, so once true it stays true across later
            // Initialize calls.
            if (IsTemplate || objectFactory.Create<IUserState>().Principal
                    .HasColibriPermission(Permission.EditColorQualityJobVisibilitySettingsDuringJobExecutionAllowed))
            {
                AllowEditVisibilitySettings = true;
            }

            HideJobSettings = true;
            UpdateConditionsFromColorQuality();
        }

        public void UpdateConditionsFromColorQuality()
        {
            // Does nothing when there is no color quality or no condition collection, so the
            // children are left as they are.
            if (CurrentColorQuality?.Conditions == null)
                return;

            foreach (var jobCondition in CurrentColorQuality.Conditions)
            {
                // A condition whose illuminant/observer is not matched by == is appended to the
                // shared list so its child can offer that pair. A null pair is skipped.
                var illuminantObserver = illuminantObservers.FirstOrDefault(io => io == jobCondition.GetStdIlluminantObserver());
                if (illuminantObserver == null)
                {
                    illuminantObserver = jobCondition.GetStdIlluminantObserver();
                    if (illuminantObserver != null)
                    {
                        illuminantObservers.Add(illuminantObserver);
                    }
                }
            }

            // When the job type forbids multiple conditions, extra conditions are collapsed to one
            // in the model before the children are built.
            if (!AllowMultipleConditions)
            {
                RestrictToOnlyOneCondition();
            }

            var defaultCondition = CurrentColorQuality.DefaultCondition;
            // With no default condition the filter gets Guid.Empty as its default Oid.
            filterJobCondition = new FilterJobCondition(defaultCondition, defaultCondition?.Oid ?? Guid.Empty);

            readOnlyFilterJobCondition =
                CurrentColorQuality.Target?.Measurements?.Any() == true || CurrentColorQuality.Substrate?.Measurement != null;

            ResetJobConditionsViewModels();
            var conditions = CurrentColorQuality.Conditions;
            if (conditions.Any())
            {
                // Children follow Sequence order, not collection order. For example, sequences 3,
                // 1, 2 give children for 1, 2, 3.
                var conditionOrdered = conditions.OrderBy(c => c.Sequence);
                foreach (var jobCondition in conditionOrdered)
                {
                    JobConditionViewModels.Add(CreateJobConditionViewModel(jobCondition));
                }

                UpdateSingleDefaultAndVisibility();
            }
            else
            {
                // An empty condition set gets one new wildcard condition. AddCondition's guard
                // passes because no condition exists, so after a rebuild the list is never empty.
                AddCondition();
            }

            UpdateVisibility();
        }

        public ImprovedObservableCollection<JobConditionViewModel> JobConditionViewModels
        {
            get => jobConditionViewModels;
            private set => SetValue(ref jobConditionViewModels, value);
        }

        private ColorQuality CurrentColorQuality { get; set; }

        private JobType CurrentJobType
        {
            get => currentJobType;
            set
            {
                currentJobType = value;
                OnPropertyChanged(nameof(AllowMultipleConditions));
            }
        }

        private JobAttributeSettings CurrentJobAttributeSettings { get; set; }

        public bool IsTemplate { get; private set; }

        public string SettingsTitle
        {
            get => settingsTitle;
            set => SetValue(ref settingsTitle, value);
        }

        /// <summary>
        /// False when no job type is set.
        /// </summary>
        public bool AllowMultipleConditions => CurrentJobType?.MultipleConditionsAllowed() ?? false;

        public bool AllowEditVisibilitySettings
        {
            get => allowEditVisibilitySettings;
            private set => SetValue(ref allowEditVisibilitySettings, value);
        }

        public bool HideJobSettings
        {
            get => hideJobSettings;
            internal set => SetValue(ref hideJobSettings, value);
        }

        #region Commands

        /// <summary>
        /// Refuses, with a warning log, when only one condition is allowed and one already exists.
        /// Otherwise it adds to the model and appends a single child without rebuilding the others.
        /// </summary>
        [RamphastosCommand]
        public void AddCondition()
        {
            if (!AllowMultipleConditions && CurrentColorQuality.Conditions.Any())
            {
                logger.Warn("Multiple conditions are currently not allowed.");
                return;
            }

            logger.Debug("AddCondition");
            var jobCondition = AddAConditionToColorQuality();
            JobConditionViewModels.Add(CreateJobConditionViewModel(jobCondition));
            UpdateSingleDefaultAndVisibility();
        }

        #endregion

        private JobCondition AddAConditionToColorQuality()
        {
            // The new condition uses the default illuminant/observer and an empty limit list.
            // Existing evaluations are deleted before it is added to the color quality.
            var jobCondition = jobConditionFactory.CreateWildcard(
                defaultIlluminantObserver.Illuminant,
                defaultIlluminantObserver.Observer,
                new List<JobLimit>());
            CurrentColorQuality.DeleteEvaluations();
            CurrentColorQuality.AddNewCondition(jobCondition);
            return jobCondition;
        }

        private JobConditionViewModel CreateJobConditionViewModel(JobCondition jobCondition)
        {
            // True only when a target exists and this condition has target job limits.
            var hasMeasurements = CurrentColorQuality.Target != null && jobCondition.GetTargetJobLimits().Any();
            var result = objectFactory.Create<JobConditionViewModel>();
            result.Initialize(
                hasMeasurements, 
                readOnlyFilterJobCondition, 
                IsTemplate, 
                jobCondition,
                CurrentJobType, 
                illuminantObservers,
                filterJobCondition,
                Delete,
                DecreaseSequenceIndex,
                IncreaseSequenceIndex, 
                CurrentJobAttributeSettings, 
                CurrentJobVisibilitySettings);
            return result;
        }

        /// <summary>
        /// The order matters: the default step indexes the first child, so the list must hold at
        /// least one child. Visibility is applied last, to the final set of flags.
        /// </summary>
        private void UpdateSingleDefaultAndVisibility()
        {
            SetSingleCondition();
            UpdateDefaultFromColorQuality();
            UpdateVisibility();
        }

        public void Dispose()
        {
            ResetJobConditionsViewModels();
        }

        /// <summary>
        /// Each child is disposed before the collection is cleared. A null collection is ignored.
        /// </summary>
        private void ResetJobConditionsViewModels()
        {
            if (JobConditionViewModels == null)
            {
                return;
            }

            foreach (var jobConditionViewModel in JobConditionViewModels)
            {
                jobConditionViewModel.Dispose();
            }

            JobConditionViewModels.Clear();
        }

        /// <summary>
        /// Removes the condition whose Oid matches the child's model; an unknown Oid is ignored.
        /// The children are disposed before the model changes, and the full rebuild then recreates
        /// them. Deleting the last condition makes the rebuild add a wildcard one.
        /// </summary>
        private void Delete(JobConditionViewModel jobConditionViewModel)
        {
            var jobCondition = CurrentColorQuality.Conditions.FirstOrDefault(c => c.Oid.Equals(jobConditionViewModel.JobConditionModel.Oid));
            if (jobCondition == null)
            {
                return;
            }

            CurrentColorQuality.DefaultConditionOid = filterJobCondition.DefaultConditionOid;
            ResetJobConditionsViewModels();
            CurrentColorQuality.DeleteCondition(jobCondition);
            UpdateConditionsFromColorQuality();
        }

        private void IncreaseSequenceIndex(JobConditionViewModel jobConditionViewModel)
        {
            // Positions come from Sequence order. The item at the last position cannot move down,
            // so it returns without change.
            var jobConditions = CurrentColorQuality.Conditions.OrderBy(s => s.Sequence).ToArray();
            var index = jobConditions.FindIndex(jc => jc.Oid == jobConditionViewModel.JobConditionModel.Oid);
            if (index < 0)
            {
                logger.Debug("jobConditionViewModel not found ");
                return;
            }

            if (jobConditions.Length - 1 == index)
            {
                return;
            }

            CurrentColorQuality.DefaultConditionOid = filterJobCondition.DefaultConditionOid;
            ResetJobConditionsViewModels();
            // Swaps Sequence values with the next item. For example, sequences 1, 2, 3 with index
            // 0 give the first item 2 and the second item 1, and the rebuild reorders the
            // children.
            var sequenceItem = jobConditions[index + 1].Sequence;
            jobConditions[index + 1].Sequence = jobConditions[index].Sequence;
            jobConditions[index].Sequence = sequenceItem;
            UpdateConditionsFromColorQuality();
        }

        private void DecreaseSequenceIndex(JobConditionViewModel jobConditionViewModel)
        {
            // Mirror of IncreaseSequenceIndex. The item at position 0 is left alone, and otherwise
            // it swaps Sequence with the previous item before the rebuild.
            var jobConditions = CurrentColorQuality.Conditions.OrderBy(s => s.Sequence).ToArray();
            var index = jobConditions.FindIndex(jc => jc.Oid == jobConditionViewModel.JobConditionModel.Oid);
            if (index < 0)
            {
                logger.Debug("jobConditionViewModel not found ");
                return;
            }

            if (index == 0)
            {
                return;
            }

            CurrentColorQuality.DefaultConditionOid = filterJobCondition.DefaultConditionOid;
            ResetJobConditionsViewModels();
            var sequenceItem = jobConditions[index - 1].Sequence;
            jobConditions[index - 1].Sequence = jobConditions[index].Sequence;
            jobConditions[index].Sequence = sequenceItem;
            UpdateConditionsFromColorQuality();
        }

        /// <summary>
        /// Makes sure the model has a default, then flags exactly the children whose Oid equals it.
        /// </summary>
        private void UpdateDefaultFromColorQuality()
        {
            SetColorQualityDefaultCondition();
            foreach (var jobConditionViewModel in JobConditionViewModels)
            {
                jobConditionViewModel.IsDefault = jobConditionViewModel.JobConditionModel.Oid.Equals(CurrentColorQuality.DefaultConditionOid);
            }
        }

        private void SetColorQualityDefaultCondition()
        {
            var defaultConditionOid = CurrentColorQuality.DefaultConditionOid;
            // A null or empty default Oid falls back to the first child in the list, which is the
            // lowest Sequence after a rebuild.
            if (defaultConditionOid == null || defaultConditionOid.Equals(Guid.Empty))
            {
                CurrentColorQuality.DefaultConditionOid = JobConditionViewModels[0].JobConditionModel.Oid;
            }
        }

        private void SetSingleCondition()
        {
            // True when there are zero or one children.
            var isSingleCondition = JobConditionViewModels.Count < 2;
            foreach (var jobConditionViewModel in JobConditionViewModels)
            {
                jobConditionViewModel.SingleCondition = isSingleCondition;
            }
        }

        /// <summary>
        /// Only acts when more than one condition exists. It logs, shows a toast and replaces all
        /// conditions with a factory copy of the first one in collection order, which need not be
        /// the lowest Sequence. Evaluations are deleted, and the copy becomes the default.
        /// </summary>
        private void RestrictToOnlyOneCondition()
        {
            if (CurrentColorQuality.Conditions.Count <= 1)
            {
                return;
            }

            logger.Info("Only one condition allowed. All conditions except for this first one are removed.");
            CreateToastrWarning(LiteralsResx.OnlyOneConditionAllowed);

            var jobCondition = jobConditionFactory.Create(CurrentColorQuality.Conditions.First());
            CurrentColorQuality.DeleteEvaluations();
            CurrentColorQuality.Conditions.DeleteAllItems();
            CurrentColorQuality.AddNewCondition(jobCondition);
            CurrentColorQuality.DefaultConditionOid = jobCondition.Oid;
        }

        /// <summary>
        /// Shows the message as a warning titled with the whitened Color Quality module name,
        /// marked NotOverWritable.
        /// </summary>
        private void CreateToastrWarning(string msg)
            => CreateToastr(msg, whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                            ToastrTypeEnum.Warning, ToastrMessageTypeEnum.NotOverWritable);

        #region Job visibility settings

        /// <summary>
        /// False when no visibility settings are set.
        /// </summary>
        public bool ShowAllUiParts => CurrentJobVisibilitySettings?.ShowAllUiParts ?? false;

        private JobVisibilitySettings CurrentJobVisibilitySettings { get; set; }

        /// <summary>
        /// Falls back to DISABLED when the settings or their condition part are missing.
        /// </summary>
        public GuiElementStateEnum AddRemoveConditionsVisibility => CurrentJobVisibilitySettings?.JobVisibilityConditionSettings?.AddRemoveConditions
                                                               ?? GuiElementStateEnum.DISABLED;

        /// <summary>
        /// Replaces the stored settings and pushes them to every child.
        /// </summary>
        public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
        {
            CurrentJobVisibilitySettings = newJobVisibilitySettings;
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            // Reads the backing field directly. The rebuild path can call this twice in a row, and
            // the second pass reapplies the same settings.
            foreach (var jobConditionViewModel in jobConditionViewModels)
            {
                jobConditionViewModel.UpdateVisibility(CurrentJobVisibilitySettings);
            }

            // Reset observable collection: needed to correctly update UI
            var collection = jobConditionViewModels.ToList();
            JobConditionViewModels.Clear();
            JobConditionViewModels.AddRange(collection);

            // These raise change notices for the properties that depend on the settings or on the
            // refilled collection.
            OnPropertyChanged(nameof(AddRemoveConditionsVisibility));
            OnPropertyChanged(nameof(ShowAllUiParts));
            OnPropertyChanged(nameof(JobConditionViewModels));
            OnPropertyChanged(nameof(AllowMultipleConditions));
        }

        #endregion
    }
}
