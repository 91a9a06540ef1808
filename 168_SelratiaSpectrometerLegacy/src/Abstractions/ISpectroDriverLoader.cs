using System.Collections.Generic;
using System;

namespace Selratia.Spectrometer.Legacy.Abstractions;

/// <summary>
/// Drivers are matched by display name, and that name is what the configuration file stores.
/// </summary>
public interface ISpectroDriverLoader
{
    /// <summary>
    /// Gets a list of all SpectroTypes sorted by DisplayName
    /// </summary>
    IList<String> GetSortedSpectroDriverDisplayNames();

    /// <summary>
    /// Gets the driver for a given DisplayName. Creates a new driver if necessary.
    /// The driver is the FirstOrDefault(X.Driver.SpectroType.DisplayName == spectroDriverDisplayName)
    /// </summary>
    /// <param name="spectroDriverDisplayName">The name of the driver one wants to connect to.</param>
    /// <returns>an <see cref="ISpectroDriver"/> for <paramref name="spectroDriverDisplayName"/>.</returns>
    ISpectroDriver GetOrCreateDriverUsingDisplayName(string spectroDriverDisplayName);

    /// <summary>
    /// Unloads all loaded drivers.
    /// </summary>
    void UnloadAllLoadedDrivers();
}
