/*
 * Declares access to embedded manifest resources, located by type, folder and name. Each resource
 * can be read as a stream or a string, either in a bool-returning out form or a direct-return
 * form.
 */
using System;
using System.IO;

namespace Selratia.Domain.Interfaces.Services;

public interface IResourceHelper
{
    bool TryGetManifestResourceStream(Type type, string folder, string embeddedResourceName, out Stream stream);
    Stream TryGetManifestResourceStream(Type type, string folder, string embeddedResourceName);
    bool TryGetManifestResourceString(Type type, string folder, string fileName, out string str);
    string TryGetManifestResourceString(Type type, string folder, string fileName);
}
