/*
 * Handles application restart and shutdown. A restart closes every open form, first letting a
 * closable main view finish, and then relaunches the process. Shutdown saves the settings cache
 * and, when live-edit packaging is enabled, builds a custom branding package. A static flag set
 * during restart makes DoApplicationExit skip its forced exit, so closing forms during a restart
 * does not end the process.
 */
using System.Security.Principal;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Emeas.Ui.Forms;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using ObriLin.CefGlue.WinForms.EmbeddedBrowser;

namespace Selratia.Ui.Forms.WinApp;

public class ColibriWindowsApplication
{
    private readonly ISettingsFileAccessor settingsFileAccessor;
    private readonly IApplicationRichClient application;
    private readonly ILiveEditService liveEditService;
    /// <summary>
    /// Static, so the restart state is shared by every instance of this class.
    /// </summary>
    private static bool isDuringRestart;

    public ColibriWindowsApplication(ISettingsFileAccessor settingsFileAccessor, IApplicationRichClient application, ILiveEditService liveEditService)
    {
        this.settingsFileAccessor = settingsFileAccessor;
        this.application = application;
        this.liveEditService = liveEditService;
    }

    public void ApplicationRestart()
    {
        SetRestartState();

        // The open forms are copied first because closing a form removes it from
        // Application.OpenForms while that collection is being enumerated.
        var currentOpenForms = new List<Form>();

        var failedToCloseForms = new List<Form>();

        foreach (Form form in Application.OpenForms)
        {
            currentOpenForms.Add(form);
        }

        foreach (var form in currentOpenForms)
        {
            if (form is RamphastosCefForm ramphastosCefForm)
            {
                if (ramphastosCefForm.WindowModel is MainWindowModel mainWindowModel)
                {
                    if (mainWindowModel.RootViewModel is IMainViewModel mainViewModel)
                    {
                        if (mainViewModel.CurrentViewModel is IClosableAware closable)
                        {
                            // Blocks until the view decides. If it agrees, the action swaps in an
                            // empty view model, closes this form and calls ApplicationRestart
                            // again to handle the remaining forms.
                            Task.Run(() => closable.TryCloseWithActionAsync(async () =>
                            {
                                Task.Run(() => mainViewModel.ForceSetCurrentViewModelAsync(new SelratiaEmptyViewModel(), CancellationToken.None, 200)).Wait();
                                form.Close();
                                ApplicationRestart();
                            }, CancellationToken.None)).Wait();

                            // A view that refuses to close leaves its form open and keeps it off
                            // failedToCloseForms.
                            if (!closable.CanClose()) continue;
                        }
                    }
                }
            }

            form.Close();
            // This list collects every form closed here.
            failedToCloseForms.Add(form);
        }

        // Fewer closed forms than open ones means some view kept its form, so the restart is left
        // to that view's close action.
        if (failedToCloseForms.Count < currentOpenForms.Count) return;

        // Application.Restart launches a new instance, and Environment.Exit then ends this one
        // with exit code 1.
        Application.Restart();
        Environment.Exit(1);
    }

    private static void SetRestartState()
    {
        isDuringRestart = true;
    }

    private static void ResetRestartState()
    {
        isDuringRestart = false;
    }

    public void DoApplicationExit(object sender, EventArgs eventArgs)
    {
        if (isDuringRestart) return;
        Environment.Exit(1);
    }

    /// <summary>
    /// The settings cache is saved before the branding package is written.
    /// </summary>
    public void OnBeforeApplicationExit(object sender, EventArgs eventArgs)
    {
        WriteSettingsFile();
        WriteCustomBrandingPackageOnShutdownIfDesired();
    }

    private void WriteSettingsFile()
    {
        settingsFileAccessor.SaveCache();
    }

    private void WriteCustomBrandingPackageOnShutdownIfDesired()
    {
        // Each flag defaults to false or empty when the application lacks the live-edit or
        // branding interface. The package is built only when live editing and shutdown packaging
        // are both on and both paths are non-blank.
        var isLiveEditEnabled = (application as IApplicationLiveEdit)?.LiveEditModeEnabled ?? false;
        var packageCreationOnShutdown = (application as IApplicationLiveEdit)?.PackageCreationOnShutdown ?? false;
        var liveEditPathExists = !string.IsNullOrWhiteSpace((application as IApplicationLiveEdit)?.LiveEditPath);
        var customBrandingSourceFolder = (application as IApplicationCustomBranding)?.CustomBrandingPackagePath ?? "";
        var customBrandingPackagePathExists = !string.IsNullOrWhiteSpace(customBrandingSourceFolder);
            
        if (isLiveEditEnabled)
        {
            if (packageCreationOnShutdown)
            {
                if (liveEditPathExists)
                {
                    if (customBrandingPackagePathExists)
                    {
                        liveEditService.TryCreatePackageFileFromLiveEdit(
                            customBrandingSourceFolder,
                            WindowsIdentity.GetCurrent().Name
                        );
                    }
                }
            }
        }
    }
}
