/*
 * File system helpers for licensing folders: they create directories, copy folder trees and grant
 * the Everyone group full control over what they create, plus a regex-based extension swap.
 * CopyFolder walks the source recursively. It creates target directories through
 * CreateDirectoryWithFullPermissionToEverybody and grants access on each copied file through
 * GiveFullPermissionToEverybody, so everything it newly writes gets the same open access rule.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace Selratia.Licensing.Services
{
    public static class FileHelper
    {
        public static void GiveFullPermissionToEverybody(string file)
        {
            //Make sure that the file is writable
            var attributes = File.GetAttributes(file);
            // The read-only flag is cleared first so others can write the item once the access
            // rule is added; all other attributes are kept.
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Remove the read-only flag.
                attributes &= ~FileAttributes.ReadOnly;
                File.SetAttributes(file, attributes);
            }

            // get dir security
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var info = new FileInfo(file);
            var dSecurity = info.GetAccessControl();
            var fsAccessRule = new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
                AccessControlType.Allow);
            // AddAccessRule merges the allow rule into the existing ACL rather than replacing it.
            // Nothing changes on disk until SetAccessControl.
            dSecurity.AddAccessRule(fsAccessRule);
            info.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// Ensures that everybody can access the created directory and all subdirectories without exception
        /// </summary>
        /// <param name="path">Directory path to create</param>
        public static void CreateDirectoryWithFullPermissionToEverybody(string path)
        {
            // A null path or an existing directory returns without any change, so permissions are
            // granted only on directories this method creates.
            if (path == null)
            {
                return;
            }

            if (Directory.Exists(path))
            {
                return;
            }

            Directory.CreateDirectory(path);

            GiveFullPermissionToEverybody(path);
        }

        /// <summary>
        /// Replaces a given extension to a given filename given by replacement regular expression
        /// </summary>
        /// <param name="fileName">Filename to replace extension</param>
        /// <param name="newExtension">Extension to set</param>
        public static string ReplaceFileExtension(string fileName, string newExtension)
        {
            // The pattern matches the last dot and everything after it, so newExtension must
            // include its own dot: "license.old.lic" with ".xml" gives "license.old.xml". A name
            // without any dot is returned unchanged.
            return Regex.Replace(fileName, @"\.[^.]*$", newExtension);
        }

        /// <summary>
        /// Copies a folder recursively. Copies all subsequent subdirectories
        /// </summary>
        /// <param name="sourceFolder">The folder to copy.</param>
        /// <param name="destFolder">Where to copy it to.</param>
        /// <param name="suppressExceptions">Suppress all exceptions if set to true</param>
        public static void CopyFolder(string sourceFolder, string destFolder, bool suppressExceptions)
        {
            try
            {
                // A missing source folder copies nothing and raises no error.
                if (Directory.Exists(sourceFolder))
                {

                    if (!Directory.Exists(destFolder))
                    {
                        CreateDirectoryWithFullPermissionToEverybody(destFolder);
                    }

                    var files = Directory.GetFiles(sourceFolder);
                    foreach (var file in files)
                    {
                        var name = Path.GetFileName(file);
                        var dest = Path.Combine(destFolder, name);

                        // Files that already exist at the target are never overwritten and keep
                        // their own permissions.
                        if (!File.Exists(dest))
                        {
                            File.Copy(file, dest);
                            GiveFullPermissionToEverybody(dest);
                        }
                    }


                    var folders = Directory.GetDirectories(sourceFolder);

                    foreach (var folder in folders)
                    {
                        var name = Path.GetFileName(folder);

                        // Empty names are skipped, because Path.Combine with an empty name would
                        // return destFolder itself.
                        if (string.IsNullOrEmpty(name))
                        {
                            continue;
                        }

                        var dest = Path.Combine(destFolder, name);
                        CopyFolder(folder, dest, suppressExceptions);
                    }
                }
            }
            catch (Exception)
            {
                // With suppressExceptions set, the first failure silently ends copying of the
                // current folder. Each recursive call has its own catch, so a failing subfolder
                // returns to its parent, which goes on with its next subfolder.
                if (!suppressExceptions)
                {
                    throw;
                }
            }
        }
    }
}
