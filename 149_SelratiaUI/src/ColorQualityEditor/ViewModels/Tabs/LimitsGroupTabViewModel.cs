/*
 * Backs a color quality editor tab that lists job limits grouped by condition and lets the user
 * add, delete and bulk-select them. A subclass supplies the limit rows, group types and target
 * models through the three abstract factory methods; this base class feeds them to the shared
 * limit details view model and to the limit creation dialog. InitializeInternal must run before
 * Update, OnSelect or any command, because they all read the ColorQuality field it sets. Every
 * change to the condition's job limits is followed by UpdateLimitDetailsViewModel, which rebuilds
 * the rows from the current ColorQuality. Visibility settings come from the color quality's
 * template data and fall back to defaults when absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.ColorQualityEditor.Interfaces.Tabs.Limit;
using Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;
using Selratia.Ui.LimitCreation.Interfaces;
using Selratia.Ui.LimitCreation.ViewModels;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.Widgets.LimitDetails.ViewModels;
using Selratia.Ui.Widgets.LimitDetails.Models;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Tabs
{
    /// <summary>
    ///     View model for tabs with a limit group treeview.
    /// </summary>
    public abstract class LimitsGroupTabViewModel : ColibriViewModel, ILimitTabViewModel, IDisposable
    {
        /// <summary>
        /// One dialog view model is reused for every "new limit" request; NewLimitCommand
        /// re-initializes it each time before pushing it.
        /// </summary>
        private readonly LimitCreationViewModel limitCreationViewModel;
        protected readonly IColibriLogger Logger;
        private readonly IJobLimitFactory jobLimitFactory;
        /// <summary>
        /// Used only to get the module name shown in error toasts.
        /// </summary>
        private readonly IWhiteLabelService whiteLabelService;

        /// <summary>
        ///     The color quality instance.
        /// </summary>
        protected ColorQuality ColorQuality;

        /// <summary>
        /// Backing field of LimitsDetailsViewModel; private methods use it directly, while the
        /// constructor and commands go through the property.
        /// </summary>
        private LimitsDetailsViewModel limitsDetailsViewModel;

        /// <summary>
        ///     Initializes a new instance of the LimitsGroupTabViewModel class.
        /// </summary>
        /// <param name="limitCreationViewModel">The limit creation dialog view model.</param>
        protected LimitsGroupTabViewModel(
            LimitCreationViewModel limitCreationViewModel,
            LimitsDetailsViewModel limitsDetailsViewModel,
            IColibriLogger logger,
            IJobLimitFactory jobLimitFactory,
            IWhiteLabelService whiteLabelService)
        {
            // Assigned through the property setter rather than the field, so the value passes
            // through SetValue.
            LimitsDetailsViewModel = limitsDetailsViewModel;
            Logger = logger;
            this.limitCreationViewModel = limitCreationViewModel;
            this.jobLimitFactory = jobLimitFactory;
            this.whiteLabelService = whiteLabelService;
        }

        /// <summary>
        /// Disposes only the details view model; the injected creation dialog, logger and services
        /// are left alone.
        /// </summary>
        public void Dispose()
        {
            LimitsDetailsViewModel?.Dispose();
        }

        /// <summary>
        ///     Creates the limit details models.
        /// </summary>
        protected abstract List<LimitDetailsModel> CreateLimitDetailsModels();

        /// <summary>
        ///     Creates the group type models for the dialog limit view.
        /// </summary>
        protected abstract IList<IGroupTypeModel> CreateGroupTypeModels();

        /// <summary>
        /// Creates the target models per group type and condition for the dialog limit view.
        /// </summary>
        protected abstract Dictionary<Guid, Dictionary<Guid, IList<ITargetModel>>> CreateTargetModelsPerGroupTypeAndCondition();

        /// <summary>
        ///    Initializes this view model with the specified color quality.
        /// </summary>
        /// <param name="aColorQuality">A color quality.</param>
        /// <exception cref="ArgumentNullException">aColorQuality is null.</exception>
        protected void InitializeInternal(ColorQuality aColorQuality)
        {
            // Runs before any state changes, so a null argument leaves the previous ColorQuality
            // in place.
            Check.ArgumentNullCheck(aColorQuality, nameof(aColorQuality), "InitializeInternal");
            ColorQuality = aColorQuality;
            // Null when the color quality has no template data; ShowAllUiParts and
            // AddRemoveLimitsVisibility then fall back to false and ENABLED.
            jobVisibilitySettings = ColorQuality.Settings.TemplateData?.JobVisibilitySettings;
            IsTemplate = ColorQuality.IsTemplate;

            // Condition selection is set up before the rows are built, with the color quality's
            // default condition passed along.
            limitsDetailsViewModel.InitializeConditionSelectionViewModel(ColorQuality.Conditions, ColorQuality.DefaultConditionOid);
            InitializeLimitDetailsViewModel();
        }

        /// <summary>
        ///     Updates this view model with the specified value of color quality.
        /// </summary>
        /// <param name="aColorQuality">A color quality.</param>
        /// <exception cref="ArgumentNullException">aColorQuality is null.</exception>
        public void Update(ColorQuality aColorQuality)
        {
            // Unlike InitializeInternal, Update also raises the visibility change notifications so
            // bound controls re-read the two visibility properties.
            Check.ArgumentNullCheck(aColorQuality, nameof(aColorQuality), "Update");
            ColorQuality = aColorQuality;
            // Re-reading from ColorQuality replaces any settings passed earlier through the public
            // UpdateVisibility overload.
            jobVisibilitySettings = ColorQuality.Settings.TemplateData?.JobVisibilitySettings;
            UpdateVisibility();
            limitsDetailsViewModel.UpdateConditionSelectionViewModel(ColorQuality.Conditions, ColorQuality.DefaultConditionOid);
            UpdateLimitDetailsViewModel();
        }

        /// <summary>
        ///     Handles the event fired when the view which contains this instance is displayed.
        /// </summary>
        public void OnSelect()
        {
            // Rebuilds the rows each time the tab is shown so edits made elsewhere to the same
            // ColorQuality appear.
            UpdateLimitDetailsViewModel();
        }

        public LimitsDetailsViewModel LimitsDetailsViewModel
        {
            get => limitsDetailsViewModel;
            private set
            {
                SetValue(ref limitsDetailsViewModel, value);
            }
        }

        private void InitializeLimitDetailsViewModel()
        {
            var limitDetailsModels = CreateLimitDetailsModels();
            // Like the field read above, this reads TemplateData with a null guard, so
            // TemplateData may be absent here.
            limitsDetailsViewModel.Initialize(limitDetailsModels, ColorQuality.Settings.LimitTemplate, ColorQuality.Settings.JobAttributeSettings,
                ColorQuality.IsTemplate, ColorQuality.Settings.TemplateData?.JobVisibilitySettings, Delete);
        }

        /// <summary>
        /// Calls the subclass factory again, so every refresh produces new row models rather than
        /// patching old ones.
        /// </summary>
        private void UpdateLimitDetailsViewModel()
        {
            var limitDetailsModels = CreateLimitDetailsModels();
            limitsDetailsViewModel.Update(limitDetailsModels, ColorQuality.Settings.LimitTemplate, ColorQuality.Settings.JobAttributeSettings,
                ColorQuality.IsTemplate, ColorQuality.Settings.TemplateData?.JobVisibilitySettings, Delete);
        }

        private void Delete(LimitDetailsModel limitDetailsModel)
        {
            // A null row or an unknown condition is logged and reported with a "cannot delete"
            // toast; nothing is removed.
            if (limitDetailsModel == null)
            {
                Logger.Error("groupLimitDetailsModel is null");
                CreateErrorToastr(Selratia.Localization.Abstractions.LiteralsResx.CannotDeleteLimit);
                return;
            }

            var condition = ColorQuality.Conditions.FirstOrDefault(c => c.Oid == limitDetailsModel.ConditionOid);
            if (condition == null)
            {
                Logger.ErrorFormat("ConditionOid {0} not found in colorquality", limitDetailsModel.ConditionOid);
                CreateErrorToastr(Selratia.Localization.Abstractions.LiteralsResx.CannotDeleteLimit);
                return;
            }

            // The row list is rebuilt after removal so the deleted limit disappears from the view.
            condition.DeleteJobLimit(limitDetailsModel.JobLimit.Oid);
            UpdateLimitDetailsViewModel();
        }

        #region IHasTabHeaderIcon
        private bool isTemplate;
        private JobVisibilitySettings jobVisibilitySettings;
        public bool IsTemplate
        {
            get => isTemplate;
            private set
            {
                SetValue(ref isTemplate, value);
            }
        }
        #endregion

        public bool ShowAllUiParts => jobVisibilitySettings?.ShowAllUiParts ?? false;

        /// <summary>
        /// Defaults to ENABLED when either the settings or their condition settings are missing.
        /// </summary>
        public GuiElementStateEnum AddRemoveLimitsVisibility => jobVisibilitySettings?.JobVisibilityConditionSettings?.AddRemoveLimits ?? GuiElementStateEnum.ENABLED;

        /// <summary>
        /// Stores the new settings, pushes them to the details view model, then raises the two
        /// visibility notifications.
        /// </summary>
        public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
        {
            jobVisibilitySettings = newJobVisibilitySettings;
            limitsDetailsViewModel.UpdateVisibility(newJobVisibilitySettings);
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            OnPropertyChanged(nameof(AddRemoveLimitsVisibility));
            OnPropertyChanged(nameof(ShowAllUiParts));
        }

        [RamphastosCommand]
        public void NewLimitCommand()
        {
            // Condition, group-type and target models are rebuilt on every command so the dialog
            // reflects the current color quality.
            var conditionModels = CreateConditionModels();
            var groupTypeModels = CreateGroupTypeModels();
            var targetModelsPerGroupTypeAndCondition = CreateTargetModelsPerGroupTypeAndCondition();

            limitCreationViewModel.Initialize(Selratia.Localization.Abstractions.LiteralsResx.NewLimit,
                conditionModels,
                ColorQuality.DefaultConditionOid,
                groupTypeModels,
                targetModelsPerGroupTypeAndCondition,
                ColorQuality.IsTemplate,
                ColorQuality.Settings.LimitTemplate, ColorQuality.Settings.JobAttributeSettings, ColorQuality.Settings.TemplateData?.JobVisibilitySettings, AddNewLimitAction);

            // The dialog does not change limits itself; it hands its result to AddNewLimitAction.
            PushHeadlessModalDialog(limitCreationViewModel, ModalDialogSize.Large);
        }

        private IList<IConditionModel> CreateConditionModels()
        {
            var conditionModels = new List<IConditionModel>();
            foreach (var condition in ColorQuality.Conditions)
            {
                // Each model carries only the condition name and ConditionOid for display and
                // selection in the dialog.
                conditionModels.Add(new ConditionModel(condition.Name, condition.ConditionOid));
            }

            return conditionModels;
        }

        private void AddNewLimitAction(List<ILimitModel> limitModels)
        {
            // Any failed check inside the loop throws, is caught below and shown as a "cannot
            // create limit" toast; limit models processed before the failure stay applied.
            try
            {
                Check.ArgumentNullCheck(limitModels, nameof(limitModels), "AddNewLimitAction");
                foreach (var limitModel in limitModels)
                {
                    var condition = ColorQuality.Conditions.FirstOrDefault(c => c.Oid == limitModel.ConditionOid);
                    Check.NullCheck(condition, "condition", "AddNewLimitAction");
                    var groupType = JobLimitGroupType.FromOidOrNull(limitModel.GroupOid)!;
                    Check.NullCheck(groupType, "groupType", "AddNewLimitAction");

                    // A group limit replaces any existing limit on the same condition with the
                    // same attribute type and group type, so at most one such limit remains per
                    // pair.
                    if (limitModel.IsAGroupLimit)
                    {
                        var newJobLimit = jobLimitFactory.Create(limitModel.JobLimit);
                        newJobLimit.GroupType = groupType;
                        var existingGroupLimit = condition.GetAllAndGroupJobLimits().FirstOrDefault(j => j.AttributeTypeOid == newJobLimit.AttributeTypeOid && j.GroupType == newJobLimit.GroupType);

                        if (existingGroupLimit != null)
                        {
                            condition.DeleteJobLimit(existingGroupLimit.Oid);
                        }

                        condition.AddJobLimit(newJobLimit);
                    }
                    else
                    {
                        // A non-group limit is created once per listed target, each checked
                        // against the color quality's target measurements before the limit is
                        // built.
                        Check.NullCheck(limitModel.Targets, "Targets", "AddNewLimitAction");
                        foreach (var targetOid in limitModel.Targets)
                        {
                            var target = ColorQuality.Target.Measurements.FirstOrDefault(m => m.Oid == targetOid);
                            Check.NullCheck(target, "target", "AddNewLimitAction");
                            var jobLimit = jobLimitFactory.CreateTargetLimit(limitModel.JobLimit, targetOid);
                            // Matching here is by attribute type only within that target's limits;
                            // for example, a second limit of the same attribute on target T
                            // replaces the first one.
                            var existingTargetLimit = condition.GetTargetJobLimits(targetOid).FirstOrDefault(j => j.AttributeTypeOid == jobLimit.AttributeTypeOid);

                            if (existingTargetLimit != null)
                            {
                                condition.DeleteJobLimit(existingTargetLimit.Oid);
                            }

                            condition.AddJobLimit(jobLimit);
                        }
                    }

                    // Runs after each limit model, so a list of three models rebuilds the rows
                    // three times.
                    UpdateLimitDetailsViewModel();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                CreateErrorToastr(Selratia.Localization.Abstractions.LiteralsResx.CannotCreateLimit);
            }
        }

        private bool allLimitsSelected;

        public bool AllLimitsSelected
        {
            get { return allLimitsSelected; }
            set
            {
                SetValue(ref allLimitsSelected, value);
            }
        }

        [RamphastosCommand]
        public void DeleteSelectedLimits()
        {
            // The selection is copied to a list now, so the dialog callback deletes the rows that
            // were selected when the command ran.
            List<SingleLimitDetailsViewModel> selectedLimits = LimitsDetailsViewModel.SingleLimitDetailsViewModels.Where(l => l.IsSelected).ToList();

            // With nothing selected, no confirmation dialog is shown.
            if (!selectedLimits.Any())
            {
                return;
            }

            YesNoDialogSettings yesNoDialogSettings = CustomDialogUiService.YesNo(Selratia.Localization.Abstractions.LiteralsResx.WARNING, Selratia.Localization.Abstractions.LiteralsResx.DoYouReallyWantToDeleteSelectedLimits, result =>
            {
                // Only an explicit No cancels; any other response goes on with the deletion.
                if (result.MyResponse == YesNoDialogSettings.No)
                {
                    return;
                }

                foreach (SingleLimitDetailsViewModel singleLimit in selectedLimits)
                {
                    singleLimit.Delete();
                }

                // Clears the "all selected" flag once the selected rows are deleted.
                AllLimitsSelected = false;
            }, false, ColibriModule.ColorQuality);
            PushCustomModalDialog(yesNoDialogSettings);
        }

        [RamphastosCommand]
        public void SelectAllLimits()
        {
            // Toggles: if every row is already selected, all are deselected, otherwise all are
            // selected. With 3 of 5 selected the result is true; with 5 of 5 it is false; with no
            // rows, 0 equals 0, so it is false.
            bool newAllLimits = LimitsDetailsViewModel.SingleLimitDetailsViewModels.Where(l => l.IsSelected).ToList().Count == LimitsDetailsViewModel.SingleLimitDetailsViewModels.Count ? false : true;
            AllLimitsSelected = newAllLimits;
            foreach (SingleLimitDetailsViewModel singleLimits in LimitsDetailsViewModel.SingleLimitDetailsViewModels)
            {
                singleLimits.IsSelected = newAllLimits;
            }
        }

        /// <summary>
        /// Error toasts are labelled with the color quality module name returned by the white-label
        /// service.
        /// </summary>
        private void CreateErrorToastr(string errorMessage)
        {
            CreateToastr(errorMessage, whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                             ToastrTypeEnum.FULL, ToastrMessageTypeEnum.ToastError, null);
        }
    }
}
