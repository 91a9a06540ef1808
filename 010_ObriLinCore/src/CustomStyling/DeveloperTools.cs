/*
 * Copies the resources of a package back into the matching files of a project on disk.
 * ApplyPackageToDeveloperProject reads the package's JSON description, and GetDirectoryFilesInfo
 * pairs every project file with its path in dotted form. For each listed resource, TryFindFilePath
 * picks a file whose dotted path ends with the resource's full namespace, and WriteResource
 * overwrites that file with the entry's bytes. Only files that already exist are written; a
 * resource with no matching file or no entry is logged and skipped.
 */
using ObriLin.Core.Files;
using ObriLin.Core.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace ObriLin.Core.CustomStyling
{
    public static class DeveloperTools
    {
        readonly static IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(DeveloperTools));

        public static void ApplyPackageToDeveloperProject(string packagePath, string projectPath)
        {
            // Forward slashes become backslashes so that the paths GetDirectoryFilesInfo converts
            // to dotted form are all backslash-separated. The two argument checks throw to the
            // caller, while later failures, such as a missing description entry, are logged and
            // stop the remaining resources.
            projectPath = projectPath.Replace('/', '\\');
            if (!File.Exists(packagePath))
            {
                throw new ArgumentException(string.Format("Package file '{0}' could not be found.", packagePath));
            }
            if (!Directory.Exists(projectPath))
            {
                throw new ArgumentException(string.Format("Project directory '{0}' seems not to exist.", projectPath));
            }
            try
            {
                using (FileStream fs = File.OpenRead(packagePath))
                using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Read))
                {
                    string msgAsJson;
                    using (Stream infoEntryStream = archive.GetEntry(CustomPackageInfo.PackageInfoName).Open())
                    {
                        using (StreamReader reader = new StreamReader(infoEntryStream))
                        {
                            msgAsJson = reader.ReadToEnd();
                        }
                    }
                    CustomPackageInfo info = ObriLin.Core.Serialization.RamphastosSerializer.DeserializeForSession<CustomPackageInfo>(msgAsJson);
                    IList<Tuple<string, string>> directoryFilesAsNameSpaces = GetDirectoryFilesInfo(projectPath);
                    foreach (RamphastosResource resource in info.EmbeddedResources)
                    {
                        ZipArchiveEntry resourceEntry = archive.GetEntry(resource.GetFullNamespace());
                        if (resourceEntry == null)
                        {
                            Logger.Error(string.Format("Package entry for resource '{0}' is missing. No file has been written.", resource.GetFullNamespace()));
                            continue;
                        }
                        using (Stream resourceStream = resourceEntry.Open())
                        {
                            WriteResource(resource, resourceStream, directoryFilesAsNameSpaces);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Could not apply package changed to project in path {0}", projectPath), e);
            }
        }

        private static IList<Tuple<string, string>> GetDirectoryFilesInfo(string projectPath)
        {
            // Only files are listed, taken from every subdirectory.
            string[] filesAndDicsInDirectoryAndSubDirectoriesPaths = Directory.GetFiles(projectPath, "*.*", SearchOption.AllDirectories);
            IList<Tuple<string, string>> result = new List<Tuple<string, string>>();
            foreach (string pathToResource in filesAndDicsInDirectoryAndSubDirectoriesPaths)
            {
                // For example, ".\proj\Styles\main.css" becomes "..proj.Styles.main.css" and then
                // "proj.Styles.main.css" once leading dots are trimmed. An absolute
                // "C:\proj\a.css" keeps its drive as "C:.proj.a.css". Dots from folders and dots
                // inside file names look the same, so matching works on the dotted text alone.
                string nameSpace = pathToResource.Replace('\\', '.');
                nameSpace = nameSpace.TrimStart('.');
                result.Add(new Tuple<string, string>(pathToResource, nameSpace));
            }
            return result;
        }

        /// <summary>
        /// File.Create truncates the existing file before the entry is copied in, and Flush(true)
        /// pushes the bytes through to disk before the file closes.
        /// </summary>
        private static void WriteResource(RamphastosResource resource, Stream resourceStream, IList<Tuple<string, string>> directoryFilesAsNameSpaces)
        {
            if (TryFindFilePath(resource, directoryFilesAsNameSpaces, out string fileName))
            {
                using (FileStream fs = File.Create(fileName))
                {
                    resourceStream.CopyTo(fs);
                    fs.Flush(true);
                }
                return;
            }
            Logger.Error(string.Format("Could not find target file for resource '{0}'. No file has been written.", resource.GetFullNamespace()));
        }

        private static bool TryFindFilePath(RamphastosResource resource, IList<Tuple<string, string>> directoryFilesAsNameSpaces, out string fileName)
        {
            foreach (var item in directoryFilesAsNameSpaces)
            {
                // The first list item whose dotted path ends with the namespace wins. The
                // list follows directory order, so ties between similar files are decided by that
                // order.
                if (item.Item2.EndsWith(resource.GetFullNamespace()))
                {
                    fileName = item.Item1;
                    return true;
                }
            }
            fileName = null;
            return false;
        }
    }
}
