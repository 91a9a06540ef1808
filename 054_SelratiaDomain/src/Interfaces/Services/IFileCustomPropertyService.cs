using System;
using Selratia.Domain.CustomProperty;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Special service for the <code>Colibri.Domain.CustomProperty.FileCustomProperty</code> type.
/// </summary>
public interface IFileCustomPropertyService
{
    /// <summary>
    /// Persist the given file value and returns a unique name under which the the persisted file
    /// can be found
    /// </summary>
    /// <param name="value">FilePath to file value</param>
    /// <param name="containerOid">Oid of the corresponding file container settings</param>
    /// <returns>Unique file name</returns>
    string SaveFileCustomProperty(string value, Guid containerOid);

    /// <summary>
    /// Persist the given file under its given property oid and a specified container oid. If a <paramref name="containerOid"/> is given
    /// the oid of the container is supplemented by the <paramref name="propertyOid"/>.
    /// 
    /// If the <paramref name="value"/> is null or empty this specific service also generates its own name.
    /// </summary>
    /// <param name="value"><see cref="Value"/> of the according custom property.</param>
    /// <param name="containerOid">Optional supplement to the in the <paramref name="value"/> name included oid.</param>
    /// <param name="propertyOid">Oid of the custom property this file belongs to.</param>
    /// <returns>Unique file name</returns>
    string SaveFileCustomProperty(string value, Guid containerOid, Guid propertyOid);

    /// <summary>
    /// Load the file from the file container. Needs the file name and the oid of the corresponding
    /// file container settings.
    /// </summary>
    /// <param name="fileCustomProperty">FileCustomProperty of which the file should be loaded</param>
    /// <param name="containerOid">Oid of the corresponding file container settings of the file</param>
    void LoadFileFromFileContainer(FileCustomProperty fileCustomProperty, Guid containerOid);
}
