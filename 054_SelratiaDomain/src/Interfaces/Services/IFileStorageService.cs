using System.IO;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Define a file storage service for user definable files, e.g. files of
/// image custom properties
/// </summary>
public interface IFileStorageService
{
    /// <summary>
    /// Persist files at a given location specified by the uri
    /// </summary>
    /// <param name="bytes">File to persist. Represented as byte arrays</param>
    /// <param name="name">User defined name</param>
    /// <param name="uri">Uri which can be parsed by the MsgPath</param>
    void SaveToFileStorage(byte[] bytes, string name, string uri);

    /// <summary>
    /// Load persisted files from a location specified by the given file name and uri information.
    /// </summary>
    /// <param name="key">Unique name under which the file can be found.</param>
    /// <param name="uri">Location of the file</param>
    byte[] LoadFromFileStorage(string key, string uri);
}
