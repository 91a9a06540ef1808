/*
 * Maps driver display names to driver types and creates one driver instance per type on demand,
 * caching it until all drivers are unloaded. Every public method takes the same lock, so lazy
 * table loading, lookups and cache changes never overlap. A display name resolves through the
 * table to a type, then to the cached or newly created driver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace Selratia.Startup.Main.Spectrometer;

public class SpectroDriverLoader(
    SpectroDriverDictionaryProviderWithLicenseCheck spectroDriverDictionaryProvider,
    IObjectFactory objectFactory
) : ISpectroDriverLoader
{
    private readonly object lockObject = new();

    private Dictionary<string, Type> spectroDriverDllPerDisplayNameTable = new();
    private bool initialized;

    // Dictionary keyed by driver type
    private readonly IDictionary<Type, ISpectroDriver> allLoadedDrivers = new Dictionary<Type, ISpectroDriver>();

    /// <summary>
    /// Called only while lockObject is held; the flag is set before the provider call, so the
    /// provider is asked at most once.
    /// </summary>
    private void Initialize()
    {
        if (initialized)
            return;

        initialized = true;
        spectroDriverDllPerDisplayNameTable = spectroDriverDictionaryProvider.ProvideSpectroDriveTypePerDisplayNameDictionary();
    }

    /// <inheritdoc />
    public IList<string> GetSortedSpectroDriverDisplayNames()
    {
        lock (lockObject)
        {
            Initialize();
            // Keys are sorted with the default string comparer on each call, e.g. "Zeta", "Alpha"
            // give ["Alpha", "Zeta"], returned as a new list.
            return spectroDriverDllPerDisplayNameTable.Keys.OrderBy(x => x).ToList();
        }
    }

    /// <inheritdoc />
    public ISpectroDriver? GetOrCreateDriverUsingDisplayName(string? spectroDriverDisplayName)
    {
        lock (lockObject)
        {
            Initialize();

            // A null display name returns null without a lookup.
            return spectroDriverDisplayName != null && spectroDriverDllPerDisplayNameTable.TryGetValue(spectroDriverDisplayName, out var driverFilePath)
                ? LoadDriverUsingDllFileName(driverFilePath)
                : null;
        }
    }

    private ISpectroDriver LoadDriverUsingDllFileName(Type spectroDriverType)
    {
        if (allLoadedDrivers.TryGetValue(spectroDriverType, out var driverFromBuffer))
        {
            return driverFromBuffer;
        }

        // The type needs a constructor taking the object factory; the instance is stored so later
        // requests for the same type return it.
        if (Activator.CreateInstance(spectroDriverType, objectFactory) is not ISpectroDriver driver)
            throw new Exception($"Unable to create an instance of {spectroDriverType}");
        allLoadedDrivers[spectroDriverType] = driver;
        return driver;
    }

    /// <inheritdoc />
    public void UnloadAllLoadedDrivers()
    {
        lock (lockObject)
        {
            // Drivers are dropped from the cache after Unload, so a later request creates a fresh
            // instance.
            foreach (var driver in allLoadedDrivers.Values)
            {
                (driver as IUnloadableDriver)?.Unload();
            }
            allLoadedDrivers.Clear();
        }
    }
}
