/*
 * Base view model for one limit row. It holds the row's model, its delete callback and three UI
 * flags: displayed, collapsed and edit mode. Subclasses call InitializeInternal to reset those
 * flags and to start the nested JobLimitViewModel that edits the limit. The owning list changes
 * the flags through Show, Hide, Collapse and Expand, and it copies IsCollapsed through the
 * internal setter.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;
using Selratia.Ui.Widgets.JobLimits.ViewModels;
using Selratia.Ui.Widgets.LimitDetails.Models;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.LimitDetails.ViewModels;

public class SingleLimitDetailsViewModel : ColibriViewModel
{
    private bool isSelected;
    private JobLimitViewModel jobLimitViewModel;
    private LimitDetailsModel limitDetailsModel;
    private const string LimitInfoSeparator = " - ";
    private Action<LimitDetailsModel> deleteAction;
    private bool isDisplayed;
    private bool isCollapsed;
    private bool isEditMode;

    protected SingleLimitDetailsViewModel(JobLimitViewModel jobLimitViewModel)
    {
        JobLimitViewModel = jobLimitViewModel;
    }

    /// <summary>
    /// Every call resets the row to collapsed, read-only and displayed. The nested
    /// JobLimitViewModel always starts with edit mode off.
    /// </summary>
    protected void InitializeInternal(bool aIsTemplate, LimitDetailsModel aLimitDetailsModel, JobLimitTemplate aJobLimitTemplate, JobAttributeSettings aJobAttributeSettings, JobVisibilitySettings aJobVisibilitySettings, Action<LimitDetailsModel> aDeleteAction)
    {
        Check.ArgumentNullCheck(aLimitDetailsModel, nameof(aLimitDetailsModel), "InitializeInternal");
        Check.ArgumentNullCheck(aDeleteAction, nameof(aDeleteAction), "InitializeInternal");

        limitDetailsModel = aLimitDetailsModel;

        IsCollapsed = true;
        IsEditMode = false;
        IsDisplayed = true;
        deleteAction = aDeleteAction;

        JobLimitViewModel.Initialize(aIsTemplate, limitDetailsModel.JobLimit, aJobLimitTemplate, aJobAttributeSettings, aJobVisibilitySettings, IsEditMode);
    }

    public bool IsSelected
    {
        get => isSelected;
        set => SetValue(ref isSelected, value);
    }

    public JobLimitViewModel JobLimitViewModel
    {
        get => jobLimitViewModel;
        private set => SetValue(ref jobLimitViewModel, value);
    }

    /// <summary>
    /// Oid, ConditionOid and AttributeTypeOid read limitDetailsModel directly, so they throw
    /// NullReferenceException until InitializeInternal has run.
    /// </summary>
    [DoNotSerializeToUi]
    public Guid JobLimitOid => limitDetailsModel.JobLimit.Oid;

    [DoNotSerializeToUi]
    public Guid ConditionOid => limitDetailsModel.ConditionOid;
    public IEvaluationCondition GetEvaluationCondition() => limitDetailsModel.GetEvaluationCondition();

    [DoNotSerializeToUi]
    public Guid AttributeTypeOid => limitDetailsModel.AttributeTypeOid;

    /// <summary>
    /// For example, condition "Print", group "Spot" and attribute "dE" give "Print - Spot - dE". A
    /// blank group is left out, giving "Print - dE".
    /// </summary>
    public string LimitInfo
    {
        get
        {
            if (limitDetailsModel == null)
            {
                return string.Empty;
            }
            var lInfo = limitDetailsModel.Condition + LimitInfoSeparator;
            if (!string.IsNullOrWhiteSpace(limitDetailsModel.GroupName))
            {
                lInfo += limitDetailsModel.GroupName + LimitInfoSeparator;
            }
            return lInfo + limitDetailsModel.AttributeDisplayName;
        }
    }

    [RamphastosCommand]
    public void Delete()
    {
        // The row does not remove itself; it passes its model to the owner's callback.
        deleteAction.Invoke(limitDetailsModel);
    }

    public bool IsDisplayed
    {
        get => isDisplayed;
        private set => SetValue(ref isDisplayed, value);
    }

    public void Hide()
    {
        IsDisplayed = false;
    }

    public void Show()
    {
        IsDisplayed = true;
    }

    public bool IsCollapsed
    {
        get => isCollapsed;
        // Internal so LimitsDetailsViewModel.Update can copy the old row's state.
        internal set => SetValue(ref isCollapsed, value);
    }

    [RamphastosCommand]
    public void ToggleCollapseState()
    {
        IsCollapsed = !IsCollapsed;
    }
    public void Collapse()
    {
        IsCollapsed = true;
    }

    public void Expand()
    {
        IsCollapsed = false;
    }

    public bool IsEditMode
    {
        get => isEditMode;
        private set => SetValue(ref isEditMode, value);
    }

    /// <summary>
    /// Keeps the nested JobLimitViewModel's edit mode the same as this row's.
    /// </summary>
    [RamphastosCommand]
    public void ToggleEditMode()
    {
        IsEditMode = !IsEditMode;
        JobLimitViewModel.IsEditMode = IsEditMode;
    }

    public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
    {
        JobLimitViewModel.UpdateVisibility(newJobVisibilitySettings);
    }
}
