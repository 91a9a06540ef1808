using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Models;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;

/// <summary>
/// Lets a widget choose the evaluation condition its data is shown for. The filter starts as a copy
/// of the widget's stored filter; choosing a condition takes over that condition's evaluation
/// settings and reports the new filter through SelectionHasChanged.
/// </summary>
public class EvaluationConditionSelectionViewModel : WidgetViewModel
{
    private readonly IColibriLogger logger;
    private readonly EvaluationConditionModel evaluationCondition = new();

    private List<IEvaluationConditionWithConditionOidAndName> conditions = [];
    private ImprovedObservableCollection<DisplayConditionModel> displayConditions = [];
    private Guid selectedConditionOid = Guid.Empty;
    private Guid defaultConditionOid = Guid.Empty;
    private bool isSupportingMultipleConditions;
    private bool isTemplate;
    private JobVisibilitySettings visibilitySettings;
    private SpecularGeometryType specularGeometryType = SpecularGeometryType.Wildcard;

    public EvaluationConditionSelectionViewModel(IColibriLogger logger)
    {
        this.logger = logger;
    }

    public event EvaluationConditionChangedEventHandler SelectionHasChanged;

    /// <summary>
    /// A null filter starts as the wildcard evaluation. The condition fitting the filter is selected;
    /// when none fits, the default condition is.
    /// </summary>
    public void Initialize(IEvaluationCondition filter,
                           JobVisibilitySettings jobVisibilitySettings,
                           bool template,
                           SpecularGeometryType specularGeometry,
                           IEnumerable<IEvaluationConditionWithConditionOidAndName> conditionList,
                           DefaultConditionOid defaultCondition,
                           IsSupportingMultipleConditions supportingMultipleConditions)
    {
        VisibilitySettings = jobVisibilitySettings;
        IsTemplate = template;
        SpecularGeometryType = specularGeometry ?? SpecularGeometryType.Wildcard;
        IsSupportingMultipleConditions = supportingMultipleConditions ?? false;
        defaultConditionOid = defaultCondition ?? Guid.Empty;

        if (filter is null)
        {
            evaluationCondition.SetWildcardEvaluation();
        }
        else
        {
            evaluationCondition.Set(filter);
        }

        conditions = conditionList?.ToList() ?? [];
        DisplayConditions = new ImprovedObservableCollection<DisplayConditionModel>(
            conditions.Select((condition, index) => new DisplayConditionModel(index, condition.ConditionOid, condition.DisplayName)));

        // Assigned to the field, so no selection change is reported while initializing.
        selectedConditionOid = FindCondition(conditions, defaultConditionOid)?.ConditionOid ?? Guid.Empty;
        OnPropertyChanged(nameof(SelectedConditionOid));
        OnPropertyChanged(nameof(IsEnabled));
    }

    public ImprovedObservableCollection<DisplayConditionModel> DisplayConditions
    {
        get => displayConditions;
        private set => SetValue(ref displayConditions, value);
    }

    /// <summary>
    /// Only enabled when there is a real choice, i.e. more than one condition.
    /// </summary>
    public bool IsEnabled => conditions.Count > 1;

    public bool IsSupportingMultipleConditions
    {
        get => isSupportingMultipleConditions;
        private set => SetValue(ref isSupportingMultipleConditions, value);
    }

    public bool IsTemplate
    {
        get => isTemplate;
        private set => SetValue(ref isTemplate, value);
    }

    public JobVisibilitySettings VisibilitySettings
    {
        get => visibilitySettings;
        private set => SetValue(ref visibilitySettings, value);
    }

    public SpecularGeometryType SpecularGeometryType
    {
        get => specularGeometryType;
        private set => SetValue(ref specularGeometryType, value);
    }

    /// <summary>
    /// Choosing a condition copies its evaluation settings into the filter and raises
    /// SelectionHasChanged; an oid that is not in the list is logged and ignored.
    /// </summary>
    public Guid SelectedConditionOid
    {
        get => selectedConditionOid;
        set
        {
            if (selectedConditionOid.Equals(value))
            {
                return;
            }

            var condition = conditions.FirstOrDefault(c => c.ConditionOid == value);
            if (condition is null)
            {
                logger.ErrorFormat("Condition {0} is not part of the condition list.", value);
                return;
            }

            SetValue(ref selectedConditionOid, value);
            evaluationCondition.Set(condition);

            // Raised after the filter is updated, so handlers read the new state.
            SelectionHasChanged?.Invoke(this, evaluationCondition);
        }
    }

    /// <summary>
    /// The current filter; the same instance is returned each time and follows later selections.
    /// </summary>
    public IEvaluationCondition GetEvaluationCondition()
    {
        return evaluationCondition;
    }

    /// <summary>
    /// Returns " - " and the name of the condition fitting the current filter (the default condition
    /// when none fits), or an empty string when the list offers no real choice. The condition is
    /// looked up anew on every call, so forcing a recalculation changes nothing.
    /// </summary>
    public string GetConditionPostFix(IEnumerable<IEvaluationConditionWithConditionOidAndName> conditionList,
                                      bool forceCallableRecalculation,
                                      Guid defaultOid)
    {
        var list = conditionList?.ToList();
        if (list is null || list.Count < 2)
        {
            return string.Empty;
        }

        var condition = FindCondition(list, defaultOid);
        return condition is null ? string.Empty : $" - {condition.DisplayName}";
    }

    private IEvaluationConditionWithConditionOidAndName FindCondition(IReadOnlyCollection<IEvaluationConditionWithConditionOidAndName> conditionList, Guid defaultOid)
    {
        return conditionList.FirstOrDefault(c => c.FitsEvaluationFilter(evaluationCondition))
               ?? conditionList.FirstOrDefault(c => c.ConditionOid == defaultOid);
    }
}
