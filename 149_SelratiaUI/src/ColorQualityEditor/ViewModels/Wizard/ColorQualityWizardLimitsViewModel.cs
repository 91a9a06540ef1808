/*
 * A wizard step that shows the limit settings of a color quality and hands most of its work to a
 * LimitsTabsViewModel. Its title is built once, at construction, and depends on whether the global
 * settings context is active. Entering the step stores the color quality and updates the tabs.
 * Leaving it calls DeleteOrphanTargetLimits on the stored color quality. Initialize,
 * UpdateVisibility and UpdateSettings forward to the same tabs view model, which this step also
 * disposes.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Ui.ColorQualityEditor.ViewModels.Tabs;
using Selratia.Ui.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

public class ColorQualityWizardLimitsViewModel : ColibriViewModel, IColorQualityWizardStep, IDisposable
{
    private ColorQuality          colorQuality;
    private string                settingsTitle;
    private string                errorMessage;
    private LimitsTabsViewModel   limitsTabsViewModel;

    public ColorQualityWizardLimitsViewModel( LimitsTabsViewModel limitsTabsViewModel, IWhiteLabelService whiteLabelService )
    {
        this.LimitsTabsViewModel = limitsTabsViewModel;
        // In the global settings context the default-limit text is prefixed with the whitened
        // color quality text and " - ". Otherwise the plain limit text is the whole title.
        var sLimit = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten( LiteralsResx.ColorQualityDefaultLimit ) 
                                                                       : whiteLabelService.Whiten( LiteralsResx.LIMIT );
        this.SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten( LiteralsResx.ColorQuality ) + " - " + sLimit 
                                                                               : sLimit;
    }

    public void Dispose()
    {
        // The null-conditional call skips disposal if the constructor was given no tabs view
        // model.
        this.LimitsTabsViewModel?.Dispose();
    }

    public string SettingsTitle
    {
        get => this.settingsTitle;
        private set => this.SetValue( ref this.settingsTitle, value );
    }

    public string ErrorMessage
    {
        get => this.errorMessage;
        private set => this.SetValue( ref this.errorMessage, value );
    }

    #region IColorQualityWizardStep
    /// <summary>
    /// This step never blocks wizard navigation, and it ignores the argument.
    /// </summary>
    public bool IsValid( ColorQuality colorQuality ) => true;

    public Task OnEnterStepAsync( ColorQuality aColorQuality )
    {
        Check.ArgumentNullCheck( aColorQuality, nameof( aColorQuality ) );

        this.colorQuality = aColorQuality;
        this.LimitsTabsViewModel.Update( this.colorQuality );
        return Task.CompletedTask;
    }

    public Task OnExitStepAsync()
    {   
        // Relies on colorQuality having been set beforehand by OnEnterStepAsync or Initialize.
        this.colorQuality.DeleteOrphanTargetLimits();
        return Task.CompletedTask;
    }

    #endregion IColorQualityWizardStep

    /// <summary>
    /// Unlike OnEnterStepAsync, this calls Initialize on the tabs rather than Update and does no
    /// null check.
    /// </summary>
    public void Initialize( ColorQuality newColorQuality )
    {
        // Cleared first, so an error from an earlier color quality does not remain once the job
        // type is defined.
        this.ErrorMessage = "";
        this.colorQuality = newColorQuality;
        if ( this.colorQuality.JobType == Domain.Constants.JobType.Undefined )
            this.ErrorMessage = LiteralsResx.UndefinedJobType;

        this.limitsTabsViewModel.Initialize( this.colorQuality );
    }

    public void UpdateVisibility( JobVisibilitySettings jobVisibilitySettings )
    {
        this.limitsTabsViewModel.UpdateVisibility( jobVisibilitySettings );
    }

    public void UpdateSettings( JobSettings colorQualitySettings )
    {
        this.limitsTabsViewModel.UpdateSettings( colorQualitySettings );
    }

    public LimitsTabsViewModel LimitsTabsViewModel
    {
        get => this.limitsTabsViewModel;
        private set => this.SetValue( ref this.limitsTabsViewModel, value );
    }
}
