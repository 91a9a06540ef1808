/*
 * Drives a modal dialog that builds job limits. Initialize receives conditions, group types and a
 * target lookup keyed by group type and then condition, then assigns defaults that cascade through
 * the property setters. Choosing a condition or a group type rebuilds the target list, and
 * choosing a group type or an attribute rebuilds the per-attribute JobLimit view models from the
 * template. AddCommand validates the selection, turns each attribute of the selected attribute
 * group into a LimitUiModel, passes them to the callback given to Initialize and then raises
 * Close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.LimitCreation.Interfaces;
using Selratia.Ui.LimitCreation.Models;
using Selratia.Ui.Modal;
using Selratia.Ui.Widgets.JobLimits.ViewModels;
using ObriLin.Core.Commands;
using GuiElementStateEnum = Selratia.Produce.Cq.Entities.Constants.GuiElementStateEnum;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

namespace Selratia.Ui.LimitCreation.ViewModels;

public class LimitCreationViewModel : ColibriViewModel, IClosableModalDialogViewModel
{
    private Guid selectedConditionsOid;

    private IList<IAttributeGroupModel> attributes;
    private Guid selectedAttributeOid;

    private readonly IObjectFactory objectFactory;
    private readonly IJobLimitFactory jobLimitFactory;
    private readonly IWhiteLabelService whiteLabelService;

    /// <summary>
    /// Targets looked up first by group type oid and then by condition oid. Initialize supplies
    /// this lookup and only UpdateTargetModels reads it.
    /// </summary>
    private Dictionary<Guid, Dictionary<Guid, IList<ITargetModel>>> targetModelsPerGroupTypeAndCondition;
    private bool isAGroupLimit;
    /// <summary>
    /// Group type oid whose targets are currently loaded, or Guid.Empty when they must be rebuilt.
    /// It is updated only when the lookup finds an entry, so a failed lookup leaves a mismatch and
    /// the next change rebuilds again.
    /// </summary>
    private Guid currentGroupOid;
    private Guid selectedGroupTypeOid = Guid.Empty;
    private bool isTemplateFlag;
    private JobLimitTemplate jobLimitTemplate;
    private JobAttributeSettings jobAttributeSettings;
    private JobVisibilitySettings jobVisibilitySettings;
    /// <summary>
    /// Initialize sets this from the visibility settings. Because it is a plain field, changing it
    /// raises no property change.
    /// </summary>
    public bool IsTargetSelectionVisibilityEnabled;

    /// <summary>
    /// The constructor only stores the factories and the white-label service; all dialog data
    /// arrives later through Initialize.
    /// </summary>
    public LimitCreationViewModel(IObjectFactory objectFactory, IJobLimitFactory jobLimitFactory, IWhiteLabelService whiteLabelService)
    {
        this.objectFactory = objectFactory;
        this.jobLimitFactory = jobLimitFactory;
        this.whiteLabelService = whiteLabelService;
    }

    /// <summary>
    /// Can run again to reuse the dialog. Reset clears the selection oids and the cached jobLimit
    /// first, so the default assignments below differ from the stored values and their setters
    /// fire.
    /// </summary>
    public void Initialize(string newTitle, IList<IConditionModel> conditions, Guid? defaultConditionOid,
        IList<IGroupTypeModel> groupTypes,
        Dictionary<Guid, Dictionary<Guid, IList<ITargetModel>>> newTargetModelsPerGroupTypeAndCondition, bool aIsTemplateFlag, JobLimitTemplate aJobLimitTemplate, JobAttributeSettings aJobAttributeSettings, JobVisibilitySettings aJobVisibilitySettings, Action<List<ILimitModel>> add)
    {
        Check.ArgumentStringIsNotNullOrWhiteSpace(newTitle, nameof(newTitle), nameof(Initialize));
        Check.ArgumentListIsNotNullOrEmpty(conditions, nameof(conditions), nameof(Initialize));
        Check.ArgumentListIsNotNullOrEmpty(groupTypes, nameof(groupTypes), nameof(Initialize));
        Check.ArgumentNullCheck(newTargetModelsPerGroupTypeAndCondition, nameof(newTargetModelsPerGroupTypeAndCondition),
            nameof(Initialize));
        Check.NullCheck(add, nameof(add), nameof(Initialize));

        // Reset must come first. Nulling jobLimit makes UpdateJobLimitViewModel rebuild even when
        // the same group type and attribute are chosen again.
        Reset();

        Title = newTitle;

        Conditions = conditions;

        GroupTypes = groupTypes;

        targetModelsPerGroupTypeAndCondition = newTargetModelsPerGroupTypeAndCondition;

        isTemplateFlag = aIsTemplateFlag;
        jobLimitTemplate = aJobLimitTemplate;
        jobAttributeSettings = aJobAttributeSettings;
        jobVisibilitySettings = aJobVisibilitySettings;
        addAction = add;

        // The condition is set before the group type. At this point the group type oid is still
        // Guid.Empty, equal to currentGroupOid, so UpdateTargetModels returns early. The group
        // type assignment below then builds targets for this condition. A missing or unknown
        // default falls back to the first condition.
        SelectedConditionsOid = defaultConditionOid.HasValue &&
                                Conditions.Any(c => c.Oid == defaultConditionOid)  //check if conditions contains the default condition
            ? defaultConditionOid.Value
            : Conditions[0].Oid;

        // Starts the cascade of attributes, default attribute, targets and limit view models. If
        // the first entry is null, Guid.Empty equals the reset value and nothing is rebuilt.
        SelectedGroupTypeOid = GroupTypes[0]?.Oid ?? Guid.Empty;
        // Null visibility settings give false, because the null-conditional yields null, which
        // never equals ENABLED.
        IsTargetSelectionVisibilityEnabled = aJobVisibilitySettings?.JobVisibilityTargetSettings.TargetJobMeasurementLimits ==
                                             GuiElementStateEnum.ENABLED;
    }

    public bool ModalModeActive => true;

    public string Title
    {
        get => title;
        private set => SetValue(ref title, value);
    }

    public IList<IConditionModel> Conditions { get; private set; }

    public Guid SelectedConditionsOid
    {
        get => selectedConditionsOid;
        set
        {
            if (selectedConditionsOid.Equals(value))
            {
                return;
            }

            SetValue(ref selectedConditionsOid, value);
            // The cached target list belongs to the old condition, so clearing currentGroupOid
            // forces UpdateTargetModels to rebuild.
            currentGroupOid = Guid.Empty;

            UpdateTargetModels();
        }
    }

    /// <summary>
    /// The selector is shown only when there is a choice; null Conditions gives false.
    /// </summary>
    public bool DisplayConditionsSelection =>
        Conditions?.Count > 1;

    public IList<IGroupTypeModel> GroupTypes { get; private set; }

    public Guid SelectedGroupTypeOid
    {
        get => selectedGroupTypeOid;
        set
        {
            if (selectedGroupTypeOid.Equals(value))
            {
                return;
            }

            SetValue(ref selectedGroupTypeOid, value);

            var groupType = GroupTypes.FirstOrDefault(g => g.Oid.Equals(selectedGroupTypeOid));

            // An oid not found in GroupTypes gives null Attributes and leaves the previous
            // attribute oid in place.
            Attributes = groupType?.AttributeGroupModels;

            if (groupType != null)
            {
                // Indexing throws when the group type has no attribute groups. Changing the
                // attribute already rebuilds the limits, and the call below covers an unchanged
                // attribute oid under a new group type.
                SelectedAttributeOid = groupType.AttributeGroupModels[0].Oid; //make the first attribute the default selected attribute in the view
            }

            UpdateTargetModels();

            UpdateJobLimitViewModel();
        }
    }

    public bool DisplayGroupTypeSelection => GroupTypes?.Count > 1;

    public IList<IAttributeGroupModel> Attributes
    {
        get => attributes;
        private set
        {
            SetValue(ref attributes, value);
            // DisplayAttributesSelection is computed, so its change is raised by hand.
            OnPropertyChanged(nameof(DisplayAttributesSelection));
        }
    }

    public Guid SelectedAttributeOid
    {
        get => selectedAttributeOid;
        set
        {
            if (selectedAttributeOid.Equals(value))
            {
                return;
            }

            SetValue(ref selectedAttributeOid, value);

            UpdateJobLimitViewModel();
        }
    }

    /// <summary>
    /// False for both a null and an empty attribute list.
    /// </summary>
    public bool DisplayAttributesSelection => Attributes is { Count: > 0 };

    public bool IsAGroupLimit
    {
        get => isAGroupLimit;
        set => SetValue(ref isAGroupLimit, value);
    }

    private void UpdateTargetModels()
    {
        // Targets are rebuilt when the group type or the condition changes; otherwise the current
        // list is kept.
        if (currentGroupOid == SelectedGroupTypeOid)
        {
            return;
        }

        List<TargetUiModel> newTargets = new List<TargetUiModel>();

        // Every rebuild defaults to a group limit, so validation passes even with no targets
        // selected.
        IsAGroupLimit = true;
        // With no entry for this group type and condition, the list stays empty and
        // HasTargetsDefined becomes false. For example, if group G has targets only for condition
        // C1, choosing C2 clears currentGroupOid, finds nothing and shows no targets.
        if (targetModelsPerGroupTypeAndCondition.ContainsKey(selectedGroupTypeOid) &&
            targetModelsPerGroupTypeAndCondition[selectedGroupTypeOid].ContainsKey(SelectedConditionsOid))
        {
            currentGroupOid = selectedGroupTypeOid;

            foreach (var targetModel in targetModelsPerGroupTypeAndCondition[SelectedGroupTypeOid][SelectedConditionsOid])
            {
                // Rebuilt targets all start unselected, so switching condition or group type drops
                // the previous selection.
                newTargets.Add(new TargetUiModel(targetModel.Oid, targetModel.ColorPreview, false, targetModel.Name));
            }
        }

        TargetModels = newTargets;
        // HasTargetsDefined is derived from TargetModels and has no setter, so it is raised
        // explicitly.
        OnPropertyChanged(nameof(HasTargetsDefined));
    }

    public IList<TargetUiModel> TargetModels
    {
        get => targetModels;
        private set => SetValue(ref targetModels, value);
    }

    public bool HasTargetsDefined
    {
        get => TargetModels.Any();
    }

    [RamphastosCommand]
    public void SelectAllTargets()
    {
        foreach (var target in TargetModels)
        {
            target.IsSelected = true;
        }

        // Items change in place without their own notification, so the whole list property is
        // raised again for the view to refresh.
        OnPropertyChanged(nameof(TargetModels));
    }

    [RamphastosCommand]
    public void UnselectAllTargets()
    {
        foreach (var target in TargetModels)
        {
            target.IsSelected = false;
        }

        OnPropertyChanged(nameof(TargetModels));
    }

    [RamphastosCommand]
    public void SelectTarget(Guid oid)
    {
        // This toggles rather than sets. First throws InvalidOperationException if the oid is not
        // in the current list, for example after a rebuild replaced it.
        var target = TargetModels.First(tm =>
            tm.Oid == oid);

        target.IsSelected = !target.IsSelected;

        OnPropertyChanged(nameof(TargetModels));
    }

    private bool groupAndTargetValid;

    /// <summary>
    /// Starts true after Reset and only IsValid recomputes it, so the view shows the invalid state
    /// only after a failed add.
    /// </summary>
    public bool GroupAndTargetValid
    {
        get => groupAndTargetValid;
        private set => SetValue(ref groupAndTargetValid, value);
    }

    private JobLimit jobLimit;

    private void UpdateJobLimitViewModel()
    {
        //If no jobLimit defined ---> create defaults
        //if group, attribute changes ---> create new jobLimit with defaults

        if (jobLimit == null || selectedGroupTypeOid != jobLimit.GroupType.Oid ||
            selectedAttributeOid != jobLimit.AttributeTypeOid)
        {
            var groupLimitType = JobLimitGroupType.FromOidOrDefault(selectedGroupTypeOid);

            var attributesForLimit = new List<AttributeType>();

            //DeltaLab, DeltaLch and DeltaXyz group limits are made up of all attributes of their attribute group.
            if (SelectedAttributeOid == Constants.DeltaLabGroupLimitIdentifier ||
                SelectedAttributeOid == Constants.DeltaLchGroupLimitIdentifier ||
                SelectedAttributeOid == Constants.DeltaXyzGroupLimitIdentifier)
            {
                // First throws if Attributes lacks the selected oid.
                var attributeOids = Attributes.First(attr => attr.Oid == SelectedAttributeOid).Attributes.Select(a => a.Oid).ToList();

                attributesForLimit.AddRange(attributeOids.Select(AttributeType.GetAttributeType).ToList());
            }
            else
            {
                // Any other selected oid is treated as one attribute, giving exactly one limit.
                attributesForLimit.Add(AttributeType.GetAttributeType(SelectedAttributeOid));
            }

            var limitIdentifiers = attributesForLimit.Select(LimitIdentifier.FromAttributeType).ToList();

            var modelList = new List<JobLimitViewModel>();
            // Replaced on each rebuild and keyed by attribute type oid. CreateLimitModel later
            // reads it by attribute oid, and Add throws on a duplicate identifier.
            jobLimits = new Dictionary<Guid, JobLimit>();

            foreach (var identifier in limitIdentifiers)
            {
                // After the loop, jobLimit holds the last limit created, and the next call
                // compares group type and attribute against it.
                jobLimit = jobLimitFactory.CreateAllOrGroupLimitDefaultFromTemplate(identifier, null, jobLimitTemplate, groupLimitType);
                jobLimits.Add(identifier.AttributeTypeOid, jobLimit);

                var model = objectFactory.Create<JobLimitViewModel>();

                model.Initialize(isTemplateFlag, jobLimit, jobLimitTemplate, jobAttributeSettings, jobVisibilitySettings, true);
                modelList.Add(model);
            }

            // A new collection is assigned rather than mutated, so the view gets a single property
            // change.
            LimitViewModels = new ImprovedObservableCollection<JobLimitViewModel>(modelList);
        }
    }

    private Dictionary<Guid, JobLimit> jobLimits;

    private ImprovedObservableCollection<JobLimitViewModel> limitViewModels;

    public ImprovedObservableCollection<JobLimitViewModel> LimitViewModels
    {
        get => limitViewModels;
        private set => SetValue(ref limitViewModels, value);
    }

    /// <summary>
    /// Writes backing fields directly, so no setter runs and nothing is rebuilt. Targets,
    /// attributes and limit view models keep their old values until Initialize's assignments fire
    /// the setters.
    /// </summary>
    private void Reset()
    {
        selectedConditionsOid = Guid.Empty;
        selectedGroupTypeOid = Guid.Empty;
        currentGroupOid = Guid.Empty;
        jobLimit = null;
        GroupAndTargetValid = true;
    }

    private List<Guid> GetSelectedTargetOids()
    {
        // Called once per LimitUiModel, so each model gets its own list instance.
        return TargetModels.Where(tm => tm.IsSelected).Select(tm => tm.Oid).ToList();
    }

    /// <summary>
    /// Valid when at least one target is selected or the limit is a group limit. The result is
    /// stored in GroupAndTargetValid so the view can show it.
    /// </summary>
    private bool IsValid(out List<ColibriWarning> warnings)
    {
        warnings = new List<ColibriWarning>();
        GroupAndTargetValid = TargetModels.Any(tm => tm.IsSelected) || IsAGroupLimit;

        if (!groupAndTargetValid)
        {
            warnings.Add(new ColibriWarning { Name = LiteralsResx.WARNING, Description = LiteralsResx.NoSelection });
        }

        return GroupAndTargetValid;
    }

    /// <summary>
    /// Builds one model per attribute of the selected attribute group, all sharing condition, group
    /// type, flag and targets. Each model takes the JobLimit built for its attribute oid, and a
    /// missing key throws KeyNotFoundException.
    /// </summary>
    private List<LimitUiModel> CreateLimitModel()
    {
        var models = new List<LimitUiModel>();
        foreach (var attribute in Attributes.First(a => a.Oid == SelectedAttributeOid).Attributes)
        {
            models.Add(new LimitUiModel
            {
                ConditionOid = SelectedConditionsOid,
                GroupOid = SelectedGroupTypeOid,
                AttributeOid = attribute.Oid,
                IsAGroupLimit = IsAGroupLimit,
                Targets = GetSelectedTargetOids(),
                JobLimit = jobLimits[attribute.Oid]
            });
        }

        return models;
    }

    [RamphastosCommand]
    public void AddCommand()
    {
        // Invalid input shows one warning toast per warning and keeps the dialog open.
        if (!IsValid(out var warnings))
        {
            foreach (var warning in warnings)
            {
                CreateToastr(warning.Description, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.ToastWarning);
            }

            return;
        }

        // Hand the created limit models to the caller
        var limitModels = CreateLimitModel().Cast<ILimitModel>().ToList();
        // The callback runs before Close is raised, so the caller receives the models while the
        // dialog is still open.
        addAction.Invoke(limitModels);

        // Close view
        OnClose();
    }

    [RamphastosCommand]
    public void CloseCommand()
    {
        // Closes without calling addAction, so nothing is added.
        OnClose();
    }

    /// <summary>
    /// Raised by both commands; with no subscriber, OnClose does nothing.
    /// </summary>
    public event Action Close;

    private void OnClose()
    {
        Close?.Invoke();
    }

    private Action<List<ILimitModel>> addAction;
    private string title;
    private IList<TargetUiModel> targetModels;
}
