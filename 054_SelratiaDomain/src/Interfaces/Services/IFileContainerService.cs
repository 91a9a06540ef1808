using Selratia.Domain.CustomProperty;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Service for file container related operations
/// </summary>
public interface IFileContainerService
{
    /// <summary>
    /// Load file container settings from disk
    /// </summary>
    /// <returns>List of fileContainerSettings inclusive predefined default values</returns>
    IList<FileContainerSettings> LoadFileContainerSettings(CancellationToken cancellationToken);

    /// <summary>
    /// Save file container settings to disk
    /// </summary>
    /// <param name="fileContainerSettings">List of FileContainerSettings</param>
    void SaveFileContainerSettings(IList<FileContainerSettings> fileContainerSettings, CancellationToken cancellationToken);

    /// <summary>
    /// Get a single file container setting by its oid.
    /// </summary>
    /// <param name="containerOid">Oid of the FileContainerSettings</param>
    /// <returns> Requested FileContainerSettings, null if not found</returns>
    FileContainerSettings GetFileContainerSettings(Guid containerOid, CancellationToken cancellationToken);

    /// <summary>
    /// Clone file container settings
    /// </summary>
    /// <param name="fileContainerSettings">FileContainerSettings to be cloned</param>
    /// <returns>Cloned FileContainerSettings</returns>
    FileContainerSettings Clone(FileContainerSettings fileContainerSettings);

    /// <summary>
    /// Validate a single file container setting. AreaName is mandatory and must
    /// start with Section or LK
    /// </summary>
    /// <param name="fileContainerSettings">FileContainerSettings to be validated</param>
    /// <param name="error">Error shown to user</param>
    /// <returns>True if no error found, false otherwise</returns>
    bool Validate(FileContainerSettings fileContainerSettings, out string error);
}
