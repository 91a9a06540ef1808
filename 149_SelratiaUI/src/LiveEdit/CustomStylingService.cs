using System;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Interfaces;
using ObriLin.Core.CustomStyling;

namespace Selratia.Ui.LiveEdit;

/// <summary>
/// Turns on a custom branding package: the package's styles then replace the built-in resources.
/// </summary>
public class CustomStylingService : ICustomStylingService
{
    private readonly IColibriLogger logger;

    public CustomStylingService(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// The package is checked first; an unreadable package leaves the built-in styling in place.
    /// </summary>
    public bool TryEnableCustomStyling(string packageFilePath)
    {
        try
        {
            CustomStylingTool.ValidatePackage(packageFilePath, out var packageValid, out var reason);
            if (!packageValid)
            {
                logger.ErrorFormat("Custom styling package '{0}' is not valid, reason: '{1}'.", packageFilePath, reason);
                return false;
            }

            CustomStylingTool.SetCustomPackage(packageFilePath);
            return CustomStylingTool.CustomPackageEnabled;
        }
        catch (Exception e)
        {
            logger.Error("Could not enable custom styling!", e);
            return false;
        }
    }
}
