/*
 * Starts and stops a live-edit session for custom branding and turns its edits into a package
 * file. The constructor fixes the modules handed to LiveEditTool. TryStartLiveEditCustomBranding
 * clears the configured edit files before starting. TryCreatePackageFileFromLiveEdit only acts
 * while LiveEditTool reports live edit as enabled, so it depends on an earlier successful start.
 * Failures are logged and reported as false instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.RamphConfig;
using ObriLin.Core;
using ObriLin.Core.CustomStyling;

namespace Selratia.Ui.LiveEdit;

public class LiveEditService : ILiveEditService
{
    private readonly IColibriLogger logger;
    private readonly IApplicationRichClient application;
    private readonly List<RamphastosModule> modulesForCustomBranding;

    public LiveEditService(IColibriLoggerSingleton logger, IObjectFactory objectFactory, IApplicationRichClient application)
    {
        this.logger = logger;
        this.application = application;
        // The list holds the factory's login module, converted with an as-cast (which yields null
        // if the object is not a RamphastosModule), followed by a new MosaicModule.
        modulesForCustomBranding = new List<RamphastosModule>
        {
            //has to match the actual start behavior in execLog.json:
            objectFactory.Create<ILoginModule>() as RamphastosModule,
            new MosaicModule()
        }!;
    }

    public bool TryStartLiveEditCustomBranding(string workingDirectory)
    {
        try
        {
            // Resets the edit-file setting with null before the tool starts; an exception from
            // either call is logged and becomes a false result.
            RamphastosConfiguration.SetEditFilesForCustomBranding(null);
            LiveEditTool.StartLiveEditMode(modulesForCustomBranding, workingDirectory);
            return true;
        }
        catch (Exception ex)
        {
            logger.Error("Could not start LiveEdit!", ex);
            return false;
        }
    }

    public void StopLiveEdit()
    {
        LiveEditTool.StopLiveEdit();
    }

    public bool TryCreatePackageFileFromLiveEdit(string packageFilePath, string creator)
    {
        // With no active live-edit session there is nothing to package, so it returns false
        // without touching the file system.
        if (!LiveEditTool.LiveEditEnabled)
        {
            return false;
        }

        try
        {
            CustomStylingTool.CreatePackageFromLiveEdit(packageFilePath, creator);
            CustomStylingTool.ValidatePackage(packageFilePath, out var packageValid, out var reason);
            if (packageValid)
            {
                return true;
            }

            logger.ErrorFormat("Could not write a valid .pak file at '{0}', reason: '{1}'.", packageFilePath, reason);

            // An invalid package is kept but renamed, with a text file beside it holding the
            // reason; for example, out.pak becomes out.pak.invalid next to
            // out.pak.reason-for-invalidity.txt.
            File.Move(packageFilePath, $"{packageFilePath}.invalid");
            File.WriteAllText($"{packageFilePath}.reason-for-invalidity.txt", $"The creation of .pak file '{packageFilePath}' failed. Reason: '{reason}'.");

            return false;
        }
        catch (Exception e)
        {
            logger.ErrorFormat("Could not create custom styling packge: '{0}', reason: '{1}'.", packageFilePath, e);
            return false;
        }

    }
}
