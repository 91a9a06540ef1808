using System;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

/// <summary>
/// Provides API for a spectrometer that uses a cache.
/// </summary>
public interface ISpectroWithCache
{
    /// <summary>
    /// A method to delete the cache for a certain OID.
    /// </summary>
    /// <param name="oid">Standard ID</param>
    void ClearCache(Guid oid);
}
