/*
 * Wizard step that edits a colour quality's job conditions through a child JobConditionsViewModel.
 * OnEnterStepAsync keeps the colour quality and initializes the child with its template flag, job
 * attribute settings and visibility settings. IsValid asks the validation service about the
 * conditions step and shows each warning as a toast. OnExitStepAsync copies the default
 * condition's Oid back onto the colour quality and rebuilds its evaluations. Enter, exit and
 * validation share one lock, so they never overlap, and exit depends on enter having stored a
 * colour quality first.
 */
using System.Threading.Tasks;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.JobConditions.ViewModels;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

public class ColorQualityWizardConditionsViewModel : ColibriViewModel, IColorQualityWizardStep
{
    private readonly IColorQualityUiValidationService colorQualityUiValidationService;

    private JobConditionsViewModel jobConditionsViewModel;
    /// <summary>
    /// Set only by OnEnterStepAsync; OnExitStepAsync dereferences it, so exit before enter would
    /// fail.
    /// </summary>
    private ColorQuality colorQuality;
    /// <summary>
    /// Serializes IsValid, OnEnterStepAsync and OnExitStepAsync against one another.
    /// </summary>
    private readonly object enterExitValidLocker = new object();

    public ColorQualityWizardConditionsViewModel(JobConditionsViewModel newJobConditionsViewModel,
        IColorQualityUiValidationService colorQualityUiValidationService)
    {
        WatchPropertyChanges = true;
        JobConditionsViewModel = newJobConditionsViewModel;
        this.colorQualityUiValidationService = colorQualityUiValidationService;
    }

    public JobConditionsViewModel JobConditionsViewModel
    {
        get => jobConditionsViewModel;
        private set => SetValue(ref jobConditionsViewModel, value);
    }

    public void UpdateVisibility(JobVisibilitySettings jobVisibilitySettings)
    {
        JobConditionsViewModel.UpdateVisibility(jobVisibilitySettings);
    }

    public bool IsValid(ColorQuality aColorQuality)
    {
        lock (enterExitValidLocker)
        {
            // The service fills the warnings whether or not the step is valid, so warnings can be
            // shown even when it returns true.
            var valid = colorQualityUiValidationService.IsConditionStepValid(aColorQuality, out var warnings);
            foreach (var warning in warnings)
            {
                CreateToastr(warning.Description, warning.Name, ToastrTypeEnum.Success, ToastrMessageTypeEnum.SERVERERROR);
            }

            return valid;
        }
    }

    public void Dispose()
    {
        JobConditionsViewModel.Dispose();
    }

    public Task OnEnterStepAsync(ColorQuality aColorQuality)
    {
        lock (enterExitValidLocker)
        {
            // Rejects a null colour quality before anything is stored or the child view model is
            // touched.
            Check.ArgumentNullCheck(aColorQuality, nameof(aColorQuality), nameof(OnEnterStepAsync));
            colorQuality = aColorQuality;

            JobConditionsViewModel.Initialize(colorQuality.IsTemplate,
                colorQuality,
                colorQuality.Settings.JobAttributeSettings,
                colorQuality.Settings.TemplateData.JobVisibilitySettings);

            return Task.CompletedTask;
        }
    }

    public Task OnExitStepAsync()
    {
        lock (enterExitValidLocker)
        {
            // If several conditions are flagged as default, the last one in the list wins; if none
            // is flagged, DefaultConditionOid keeps its earlier value.
            foreach (var jobConditionViewModel in jobConditionsViewModel.JobConditionViewModels)
            {
                if (jobConditionViewModel.IsDefault)
                {
                    colorQuality.DefaultConditionOid = jobConditionViewModel.JobConditionModel.Oid;
                }
            }

            // Runs after the default condition is written, so the rebuilt evaluations see the
            // updated default.
            colorQuality.RecreateEvaluations();
            return Task.CompletedTask;
        }
    }
}
