using System;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Spectrometer.Legacy.Abstractions;
using log4net;

namespace Selratia.Spectrometer.Legacy.Biz;

/// <summary>
/// Holds one process-wide driver shared by every caller; it is not synchronised, so concurrent
/// first calls may each load a driver.
/// </summary>
public class CurrentSpectroDriverHelperClass
{
    private static ISpectroDriver? currentDriver;

    /// <summary>
    /// Lazily loads the driver named in the configuration file on first use and caches it
    /// afterwards.
    /// </summary>
    public static ISpectroDriver GetCurrentDriver()
    {
        if (currentDriver is not null)
        {
            return currentDriver;
        }
        else
        {
            var driver = LoadCurrentDriver();
            SetCurrentDriver(driver);
            // May still return null when loading failed, so callers must check the result.
            return currentDriver;
        }
    }

    /// <summary>
    /// Setzt den aktuellen Driver. Schliesst dabei den vorangegangenen Driver angemessen.
    /// </summary>
    /// <param name="driver">der neue, aktuelle Driver.</param>
    public static void SetCurrentDriver(ISpectroDriver driver)
    {
        // Reassigning the same instance must not close it, or the caller would get back a disposed
        // driver.
        if (ReferenceEquals(currentDriver, driver))
        {
            return;
        }

        // The old driver is closed before the new one is stored, so two drivers are never held at
        // once.
        CloseCurrentDriver();
        currentDriver = driver;
    }

    /// <summary>
    /// Schliesst den aktuellen driver.
    /// </summary>
    public static void CloseCurrentDriver()
    {
        if (currentDriver == null)
        {
            return;
        }

        // The registered close action runs before Dispose so it can still use the open driver.
        ServiceLocator.ObjectFactory.Create<ISpectroDriverHelperClassAdditionalActionOnDriverClose>().Invoke(currentDriver);
        // The field is cleared afterwards, so GetCurrentDriver loads a new driver on its next call.
        currentDriver.Dispose();
        currentDriver = null;
    }

    #region Private Members

    /// <summary>
    /// Loads the Driver, whose DisplayName was selectged before
    /// </summary>
    private static ISpectroDriver? LoadCurrentDriver()
    {
        var settings = LastUsedSpectrometerPersistence.Load();
        // Without a saved instrument type, the driver displayed as "Simulator" is loaded.
        var spectroName = settings?.InstrumentType ?? "Simulator";

        try
        {
            var driver = ServiceLocator.ObjectFactory?.Create<ISpectroDriverLoader>()?.GetOrCreateDriverUsingDisplayName(spectroName);
            if (driver != null)
            {
                var sc = driver.SpectrumConditions;
                return driver;
            }
        }
        catch (InvalidCastException)
        {
            // A cast failure is only logged at debug level and treated like a missing driver.
            LogManager.GetLogger(typeof(CurrentSpectroDriverHelperClass)).Debug("InvalidCastException while unwrapping Spectro driver");
            return null;
        }
        return null;
    }

    #endregion
}
