/*
 * Builds and filters the list of limit-detail rows for a job or template. Initialize and Update
 * turn limit models into row view models through CreateModels. That method orders the models with
 * Sort, numbers each JobLimit's SortingOrder and picks a row type for each model. The new
 * collection then replaces the old one in a single assignment. A condition selector drives
 * FilterByCondition on every rebuild and whenever its selection changes, showing or hiding rows
 * rather than removing them. Update differs from Initialize only in carrying each row's collapsed
 * state across the rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.LimitDetails.Models;
using Selratia.Ui.Widgets.NameableWithOidSelection.ViewModels;
using Selratia.Ui.Utilities;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.LimitDetails.ViewModels;

public class LimitsDetailsViewModel : ColibriViewModel, IDisposable
{
    /// <summary>
    /// Creates the row view models, so each row gets its own injected JobLimitViewModel.
    /// </summary>
    private readonly IObjectFactory objectFactory;
    private ImprovedObservableCollection<SingleLimitDetailsViewModel> singleLimitDetailsViewModels;
    private NameableWithOidSelectionViewModel conditionSelectionViewModel;

    public LimitsDetailsViewModel(IObjectFactory objectFactory, NameableWithOidSelectionViewModel conditionSelectionViewModel)
    {
        this.objectFactory = objectFactory;
        ConditionSelectionViewModel = conditionSelectionViewModel;
        // The handler keeps a reference to this instance until Dispose removes it.
        ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
    }

    public void Dispose()
    {
        if (ConditionSelectionViewModel != null)
        {
            ConditionSelectionViewModel.SelectionHasChanged -= OnConditionSelectionChange;
        }
    }

    /// <summary>
    /// Builds the rows from scratch, so every row starts collapsed and displayed before the current
    /// condition filter is applied.
    /// </summary>
    public void Initialize(List<LimitDetailsModel> aLimitDetailsModels, JobLimitTemplate aJobLimitTemplate, JobAttributeSettings aJobAttributeSettings, bool aIsTemplate, JobVisibilitySettings aJobVisibilitySettings, Action<LimitDetailsModel> aDeleteAction)
    {
        Check.ArgumentNullCheck(aLimitDetailsModels, nameof(aLimitDetailsModels), "Initialize");

        var detailsViewModels = CreateModels(aLimitDetailsModels, aJobLimitTemplate, aJobAttributeSettings, aIsTemplate, aJobVisibilitySettings, aDeleteAction);

        FilterByCondition(detailsViewModels);

        // Assigning the whole collection raises one change for the list. HasLimitsDefined is
        // derived, so its change is raised by hand afterwards.
        SingleLimitDetailsViewModels = detailsViewModels;
        OnPropertyChanged(nameof(HasLimitsDefined));
    }

    /// <summary>
    /// Initialize must have run first: the current collection is searched for old rows, and
    /// Enumerable.FirstOrDefault throws on a null source.
    /// </summary>
    public void Update(List<LimitDetailsModel> aLimitDetailsModels, JobLimitTemplate aJobLimitTemplate, JobAttributeSettings aJobAttributeSettings, bool aIsTemplate, JobVisibilitySettings aJobVisibilitySettings, Action<LimitDetailsModel> aDeleteAction)
    {
        Check.ArgumentNullCheck(aLimitDetailsModels, nameof(aLimitDetailsModels), "Update");

        var detailsViewModels = CreateModels(aLimitDetailsModels, aJobLimitTemplate, aJobAttributeSettings, aIsTemplate, aJobVisibilitySettings, aDeleteAction);

        // Check Collapsed state:
        foreach (var detailsViewModel in detailsViewModels)
        {
            var jobLimitOid = detailsViewModel.JobLimitOid;
            // A row is the same one as before when its condition, attribute type and job limit all
            // match. If several old rows match, the first one supplies the state.
            var oldDetailsViewModel = SingleLimitDetailsViewModels.FirstOrDefault(l => l.ConditionOid == detailsViewModel.ConditionOid
                                                                                            && l.AttributeTypeOid == detailsViewModel.AttributeTypeOid
                                                                                            && l.JobLimitOid == jobLimitOid);
            if (oldDetailsViewModel != null)
            {
                detailsViewModel.IsCollapsed = oldDetailsViewModel.IsCollapsed;
            }
        }

        // Filtering runs after the collapsed state is copied and before the assignment, so the
        // view sees each row's final state at once.
        FilterByCondition(detailsViewModels);

        SingleLimitDetailsViewModels = detailsViewModels;
        OnPropertyChanged(nameof(HasLimitsDefined));
    }

    /// <summary>
    /// Assigns SortingOrder 1, 2, 3, … in sorted order to each JobLimit, which changes the shared
    /// domain objects. The switch checks the target case first. AllLimitDetailsModel falls into the
    /// group case. A model of any other type still uses up a sorting number but gets no row.
    /// </summary>
    private ImprovedObservableCollection<SingleLimitDetailsViewModel> CreateModels(List<LimitDetailsModel> aLimitDetailsModels, JobLimitTemplate aJobLimitTemplate, JobAttributeSettings aJobAttributeSettings, bool aIsTemplate, JobVisibilitySettings aJobVisibilitySettings, Action<LimitDetailsModel> aDeleteAction)
    {
        var detailsViewModels = new ImprovedObservableCollection<SingleLimitDetailsViewModel>();
        var listSortingOrder = 1;
        foreach (var limitDetailsModel in Sort(aLimitDetailsModels))
        {
            limitDetailsModel.JobLimit.SortingOrder = listSortingOrder++;

            switch (limitDetailsModel)
            {
                case TargetLimitDetailsModel targetLimitDetailsModel:

                    var viewModel = objectFactory.Create<TargetLimitDetailViewModel>();
                    viewModel.Initialize(aIsTemplate, targetLimitDetailsModel, aJobLimitTemplate, aJobAttributeSettings, aJobVisibilitySettings, aDeleteAction);
                    detailsViewModels.Add(viewModel);
                    break;
                case GroupLimitDetailsModel groupLimitDetailsModel:
                    var groupViewModel = objectFactory.Create<GroupLimitDetailViewModel>();
                    groupViewModel.Initialize(aIsTemplate, groupLimitDetailsModel, aJobLimitTemplate, aJobAttributeSettings, aJobVisibilitySettings, aDeleteAction);
                    detailsViewModels.Add(groupViewModel);
                    break;
            }
        }

        return detailsViewModels;
    }

    /// <summary>
    /// Ranks known delta attributes ahead of all others: DeltaL is 0, DeltaA and DeltaC are 1,
    /// DeltaB and DeltaH are 2. Everything else, including a null model, is int.MaxValue. Every
    /// result is a boxed int, so ThenBy can compare any two of them.
    /// </summary>
    private static IComparable GetSpecialRank(LimitDetailsModel limits)
    {
        if (limits != null)
        {
            var attributeTypeOid = limits.AttributeTypeOid;
            if (LimitIdentifier.DeltaL.AttributeTypeOid == attributeTypeOid)
            {
                return 0;
            }

            if (LimitIdentifier.DeltaA.AttributeTypeOid == attributeTypeOid || LimitIdentifier.DeltaC.AttributeTypeOid == attributeTypeOid)
            {
                return 1;
            }
            
            if (LimitIdentifier.DeltaB.AttributeTypeOid == attributeTypeOid || LimitIdentifier.DeltaH.AttributeTypeOid == attributeTypeOid)
            {
                return 2;
            }
        }

        // All other limits get the highest rank and are then ordered by attribute display name.
        return int.MaxValue;
    }
    /// <summary>
    /// Sort keys apply in this order: condition, group name, group models before target models,
    /// SortOrder, special rank, then display name. For example, within one condition and group,
    /// with every SortOrder "0", DeltaL comes first, then DeltaA, then the unranked limits by name.
    /// A limit whose SortOrder is "1" still follows a DeltaH whose SortOrder is "0".
    /// </summary>
    private static List<LimitDetailsModel> Sort(IEnumerable<LimitDetailsModel> limits)
    {
        var list = limits.OrderBy(l => l.Condition).ThenBy(l => l.GroupName)
            .ThenBy(l => l is GroupLimitDetailsModel ? "a" : "b") // Grouped items first
            .ThenBy(l=> l.SortOrder)    // Keep sort oder
            .ThenBy(GetSpecialRank)             // Now resort using specials
            .ThenBy(l => l.AttributeDisplayName);
        return list.ToList();
    }
    
    public ImprovedObservableCollection<SingleLimitDetailsViewModel> SingleLimitDetailsViewModels
    {
        get => singleLimitDetailsViewModels;
        private set => SetValue(ref singleLimitDetailsViewModels, value);
    }

    /// <summary>
    /// False both before the first Initialize, when the collection is null, and when no rows were
    /// built.
    /// </summary>
    public bool HasLimitsDefined => SingleLimitDetailsViewModels is { Count: > 0 };

    /// <summary>
    /// Does nothing while no rows exist.
    /// </summary>
    [RamphastosCommand]
    public void CollapseAll()
    {
        if (SingleLimitDetailsViewModels == null){ return;}
        foreach (var detailsViewModel in SingleLimitDetailsViewModels)
        {
            detailsViewModel.Collapse();
        }
    }
    /// <summary>
    /// Does nothing while no rows exist.
    /// </summary>
    [RamphastosCommand]
    public void ExpandAll()
    {
        if (SingleLimitDetailsViewModels == null) { return; }
        foreach (var detailsViewModel in SingleLimitDetailsViewModels)
        {
            detailsViewModel.Expand();
        }
    }

    /// <summary>
    /// Only toggles IsDisplayed, so hidden rows stay in the collection and keep their collapsed and
    /// edit state. A null or empty collection is left alone.
    /// </summary>
    private void FilterByCondition(ImprovedObservableCollection<SingleLimitDetailsViewModel> detailsViewModels)
    {
        if (detailsViewModels is not { Count: >= 1 })
        {
            return;
        }

        var selectedCondition = ConditionSelectionViewModel?.SelectedItemOid;
        // A missing selection and the "all conditions" marker both show every row.
        if (selectedCondition == null || selectedCondition == Constants.AllConditionsSelectedMarkerOid)
        {
            foreach (var detailsViewModel in detailsViewModels)
            {
                detailsViewModel.Show();
            }

            return;
        }

        foreach (var detailsViewModel in detailsViewModels)
        {
            if (detailsViewModel.ConditionOid == selectedCondition)
            {
                detailsViewModel.Show();
            }
            else
            {
                detailsViewModel.Hide();
            }
        }
    }

    public NameableWithOidSelectionViewModel ConditionSelectionViewModel
    {
        get => conditionSelectionViewModel;
        private set => SetValue(ref conditionSelectionViewModel, value);
    }

    /// <summary>
    /// Adds the "all conditions" entry only when there are at least two conditions, placing it
    /// above the name-sorted conditions. When no default is given, the marker Oid becomes the
    /// requested selection.
    /// </summary>
    public void InitializeConditionSelectionViewModel(IReadOnlyCollection<IHasReadableNameAndOid> conditions, Guid? defaultConditionOid)
    {
        Check.ArgumentListIsNotNullOrEmpty(conditions, nameof(conditions), "InitializeConditionSelectionViewModel");

        var conditionOid = defaultConditionOid ?? Constants.AllConditionsSelectedMarkerOid;
        var conditionsList = new List<IHasReadableNameAndOid>();
        if (conditions.Count > 1)
        {
            conditionsList.Add(CreateAllConditionsNameableWithOid());
        }

        conditionsList.AddRange(conditions.OrderBy(e => e.Name).ToList());
        ConditionSelectionViewModel.Initialize(LiteralsResx.Conditions, conditionsList, conditionOid);
    }

    public void UpdateConditionSelectionViewModel(IReadOnlyCollection<IHasReadableNameAndOid> conditions, Guid? defaultConditionOid)
    {
        Check.ArgumentListIsNotNullOrEmpty(conditions, nameof(conditions), "UpdateConditionSelectionViewModel");

        // Keeps the user's current choice if that condition is still present. Otherwise it falls
        // back to defaultConditionOid. For example, if the selected condition was removed and the
        // default is null, the marker Oid is used.
        var oldSelectedCondition = conditions.FirstOrDefault(c => c.Oid == ConditionSelectionViewModel.SelectedItemOid);
        InitializeConditionSelectionViewModel(conditions, oldSelectedCondition?.Oid ?? defaultConditionOid);
    }

    private static INameableWithOid CreateAllConditionsNameableWithOid()
    {
        return new SimpleNameableWithOid(LiteralsResx.AllConditions, Constants.AllConditionsSelectedMarkerOid);
    }

    /// <summary>
    /// The Oid passed in is ignored: FilterByCondition reads SelectedItemOid from the selector
    /// itself.
    /// </summary>
    private void OnConditionSelectionChange(object sender, Guid selectedConditionOid)
    {
        FilterByCondition(SingleLimitDetailsViewModels);
    }

    /// <summary>
    /// Passes the new settings to every row, whether it is shown or hidden, and does nothing before
    /// the first Initialize.
    /// </summary>
    public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
    {
        if (SingleLimitDetailsViewModels == null)
        {
            return;
        }
        foreach (var detailsViewModel in SingleLimitDetailsViewModels)
        {
            detailsViewModel.UpdateVisibility(newJobVisibilitySettings);
        }
    }
}
