/*
 * Writes and reads whole files at the path formed by the directory, a backslash and the key;
 * writing replaces any existing file with that name.
 */
using System.IO;
using System.Text;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.CustomProperty;

public class FileStorageService : IFileStorageService
{
    public void SaveToFileStorage(byte[] bytes, string key, string uri)
    {
        File.WriteAllBytes(new StringBuilder(uri).Append(@"\").Append(key).ToString(), bytes);
    }

    public byte[] LoadFromFileStorage(string key, string uri)
    {
        return File.ReadAllBytes(new StringBuilder(uri).Append(@"\").Append(key).ToString());
    }
}
