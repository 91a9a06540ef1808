/*
 * Packs styling resources into a zip archive and serves them back at runtime from whichever
 * package is active. Each resource is stored as an entry named by its full namespace, and a JSON
 * description entry records the package contents. CustomPackageInfo is that serialized
 * description. CustomStylingTool holds the active package as static state: a stream factory, a
 * path, the description and a cache keyed by entry name. SetCustomPackage or
 * SetCustomPackageStream must run before Read returns anything. They load the description, seed
 * the cache with empty slots and tell LiveEditTool which resource links changed, while
 * StopCustomPackage clears all of that state again.
 */
using ObriLin.Core.Files;
using ObriLin.Core.Logging;
using ObriLin.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace ObriLin.Core.CustomStyling
{
    /// <summary>
    /// Serialized description of a package; it is stored as the zip entry named PackageInfoName and
    /// lists which resources the package replaces.
    /// </summary>
    public class CustomPackageInfo
    {
        public const string PackageInfoName = "RamphastosPackageInfo.json";
        public const string CurrentVersionString = "1.0";

        /// <summary>
        /// Stays null until Version is set, so a description without a version reads back as
        /// CurrentVersionString.
        /// </summary>
        private string version;

        /// <summary>
        /// SetCustomPackageStream turns this list into the cache keys, so only resources listed
        /// here can be read back through Read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public IList<RamphastosResource> EmbeddedResources
        {
            get; set;
        }
        [Newtonsoft.Json.JsonProperty]
        public string Version
        {
            get { if (version == null) { return CurrentVersionString; } else { return version; } }
            set
            {
                version = value;
            }
        }
        [Newtonsoft.Json.JsonProperty]
        public string Creator
        {
            get;
            internal set;
        }
        [Newtonsoft.Json.JsonProperty]
        public string CreationDate
        {
            get;
            internal set;
        }

        public CustomPackageInfo() { }
        public CustomPackageInfo(string creator, string creationDate)
        {
            Creator = creator;
            CreationDate = creationDate;
        }
    }

    public static class CustomStylingTool
    {
        static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(CustomStylingTool));
        /// <summary>
        /// Held while package streams are opened in ReadPackageEntry, ValidatePackage and
        /// SetCustomPackageStream, and while streams are copied into or out of packageCache.
        /// </summary>
        static readonly object FileStreamLock = new object();

        static string currentCustomPackagePath = null;
        /// <summary>
        /// Opens a fresh stream to the package on every call; whether it is set is all that
        /// CustomPackageEnabled reports.
        /// </summary>
        static Func<Stream> currentPackageStreamRetriever = null;
        /// <summary>
        /// A key whose value is null is a listed resource not yet loaded. A name that is not a key
        /// makes Read return null without opening the package.
        /// </summary>
        static Dictionary<string, MemoryStream> packageCache = null;
        static CustomPackageInfo currentPackageInfo = null;

        public static string CustomPackagePath
        {
            get
            {
                return currentCustomPackagePath;
            }
        }

        public static bool CustomPackageEnabled
        {
            get
            {
                return currentPackageStreamRetriever != null;
            }
        }

        /// <summary>
        /// Writes every resource that LiveEditTool currently maps into a new package file,
        /// replacing any file already at pakFilePath; Path.Combine with a single argument returns
        /// that argument unchanged.
        /// </summary>
        public static void CreatePackageFromLiveEdit(string pakFilePath, string creator = "genericLiveEdit")
        {
            if (!LiveEditTool.LiveEditEnabled)
            {
                throw new InvalidOperationException("Can only create package from live-edit mode if the mode is enabled.");
            }

            CustomPackageInfo packageInfo = new CustomPackageInfo();
            packageInfo.Creator = creator;
            // Invariant culture keeps the date text independent of the machine's locale.
            packageInfo.CreationDate = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            packageInfo.EmbeddedResources = LiveEditTool.FileMapping.Values.ToList();
            using (FileStream fs = new FileStream(Path.Combine(pakFilePath), FileMode.Create))
            {
                WritePackage(packageInfo, fs, false);
            }
        }
        /// <summary>
        /// Writes one entry per resource, with bytes from RamphastosResourceGetter, and then the
        /// JSON description. The archive is finished when the using block disposes it, and
        /// targetStream is closed with it unless leaveStreamOpen is true.
        /// </summary>
        public static void WritePackage(CustomPackageInfo packageInfo, Stream targetStream, bool leaveStreamOpen)
        {
            using (ZipArchive archive = new ZipArchive(targetStream, ZipArchiveMode.Create, leaveStreamOpen))
            {
                foreach (RamphastosResource embedded in packageInfo.EmbeddedResources)
                {
                    using (Stream outputStream = archive.CreateEntry(embedded.GetFullNamespace(), CompressionLevel.Optimal).Open())
                    {
                        byte[] bytes = RamphastosResourceGetter.GetResourceBytes(embedded);
                        outputStream.Write(bytes, 0, bytes.Length);
                    }
                }
                using (Stream outputStream = archive.CreateEntry(CustomPackageInfo.PackageInfoName, CompressionLevel.Optimal).Open())
                {
                    // Encoding.ASCII writes every non-ASCII character of the JSON as '?'.
                    byte[] bytes = Encoding.ASCII.GetBytes(RamphastosSerializer.SerializeForSession(packageInfo));
                    outputStream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// Read a file from the custom package.
        /// </summary>
        /// <param name="fileName">The filename with file extension. If the file is not in the root directory of the zip file, use a / to traverse the directories.</param>
        /// <returns>The stream or null if no package is currently in use or the file does not exist.</returns>
        public static Func<Stream> Read(string fileName)
        {
            if (!CustomPackageEnabled)
            {
                return null;
            }
            // A loaded entry is returned as a copy at once. A key with a null value falls through
            // and opens the package. A name missing from the cache, such as the description entry
            // itself, yields null even though the zip holds it.
            if(packageCache != null)
            {
                if(!packageCache.ContainsKey(fileName))
                {
                    return null;
                }
                if(packageCache[fileName] != null)
                {
                    return () => ReadFromCache(fileName);
                }
            }
            try
            {
                // This archive only confirms that the entry exists. It is disposed before the
                // returned function runs, so that function reopens the package through
                // ReadPackageEntry.
                using (Stream packageStream = currentPackageStreamRetriever())
                using (ZipArchive archive = new ZipArchive(packageStream, ZipArchiveMode.Read))
                {
                    ZipArchiveEntry entry = archive.GetEntry(fileName);

                    if (entry == null)
                    {
                        return null;
                    }
                    return () =>
                    {
                        var memoryStream = ReadPackageEntry(fileName);
                        // The returned function writes to whatever cache is current when it runs.
                        // If the package is stopped in between, the read stream is returned uncached.
                        lock (FileStreamLock)
                        {
                            if (packageCache == null)
                            {
                                return memoryStream;
                            }
                            packageCache[fileName] = memoryStream;
                            return ReadFromCache(fileName);
                        }
                    };
                }
            }
            catch (Exception e)
            {
                // A failure is logged and ends in the same null result as a missing entry.
                Logger.Error("Error while trying to read from custom styling package '" + currentCustomPackagePath + "'.", e);
            }

            return null;
        }

        public static void ValidatePackage(string pakFilePath, out bool isValid, out string message)
        {
            // Open throws when the path does not exist, so a missing path is reported as not
            // found rather than invalid.
            using (FileStream fileStream = new FileStream(Path.Combine(pakFilePath), FileMode.Open, FileAccess.Read))
            {
                ValidatePackage(fileStream, out isValid, out message);
            }
        }
        /// <summary>
        /// Reads every entry fully into a throwaway buffer, so a corrupt or truncated entry
        /// surfaces as an exception. Disposing the archive also disposes packageStream.
        /// </summary>
        public static void ValidatePackage(Stream packageStream, out bool isValid, out string message)
        {
            // Holds the name of the entry being read, for the error message; it stays empty when
            // the archive itself cannot be opened.
            string currentFileOrDir = "";
            try
            {
                lock (FileStreamLock)
                {
                    using (ZipArchive archive = new ZipArchive(packageStream, ZipArchiveMode.Read))
                    {
                        foreach (var entry in archive.Entries)
                        {
                            currentFileOrDir = entry.Name;
                            MemoryStream target = new MemoryStream();
                            using (Stream stream = entry.Open())
                            {
                                stream.CopyTo(target);
                            }
                            target.Seek(0, SeekOrigin.Begin);
                            target.Position = 0;
                        }
                    }
                }
                isValid = true;
                message = "";
            }
            catch (Exception e)
            {
                isValid = false;
                message = string.Format("Error while trying to read entry '{0}' from custom package '{1}'.", currentFileOrDir, currentCustomPackagePath);
                Logger.Error(message, e);
            }
        }

        /// <summary>
        /// Opens the package again, copies one entry into a new MemoryStream rewound to the start
        /// and returns it for the caller to own. For a name with no entry, GetEntry gives null and
        /// Open throws, so the catch returns an empty stream rather than null.
        /// </summary>
        internal static MemoryStream ReadPackageEntry(string fileName)
        {
            try
            {
                lock (FileStreamLock)
                {
                    using (Stream packageStream = currentPackageStreamRetriever())
                    using (ZipArchive archive = new ZipArchive(packageStream, ZipArchiveMode.Read))
                    {
                        ZipArchiveEntry entry = archive.GetEntry(fileName);
                        MemoryStream target = new MemoryStream();
                        using (Stream stream = entry.Open())
                        {
                            stream.CopyTo(target);
                        }
                        target.Seek(0, SeekOrigin.Begin);
                        target.Position = 0;
                        return target;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Fatal error while trying to read entry '{0}' from custom package '{1}'. Will return an empty stream.", fileName, currentCustomPackagePath), e);
                return new MemoryStream();
            }
        }

        /// <summary>
        /// Hands each caller its own copy, so readers never share a position. The cached stream is
        /// rewound first because the previous copy left it at its end.
        /// </summary>
        private static MemoryStream ReadFromCache(string filename)
        {
            MemoryStream memoryStream = new MemoryStream();
            lock (FileStreamLock)
            {
                // A package stopped after the reader function was handed out gives an empty stream.
                if (packageCache == null)
                    return memoryStream;
                packageCache[filename].Seek(0, SeekOrigin.Begin);
                packageCache[filename].Position = 0;
                packageCache[filename].CopyTo(memoryStream);
            }
            memoryStream.Seek(0, SeekOrigin.Begin);
            memoryStream.Position = 0;
            return memoryStream;
        }

        public static void SetCustomPackage(string packagePath)
        {
            // Passing the path that is already active returns without reloading or notifying
            // LiveEditTool.
            if (currentCustomPackagePath == packagePath)
            {
                return;
            }
            currentCustomPackagePath = packagePath;
            if (string.IsNullOrEmpty(packagePath))
            {
                StopCustomPackage();
                return;
            }
            try
            {
                // The factory reads currentCustomPackagePath on each call instead of capturing
                // packagePath. If the file is gone, it stops the package and returns null. On the
                // first call inside SetCustomPackageStream, that null makes the ZipArchive
                // constructor throw, and the catch there stops the package again.
                SetCustomPackageStream(() =>
                {
                    if (!File.Exists(currentCustomPackagePath))
                    {
                        Logger.Warn("Custom styling package '" + currentCustomPackagePath + "' was not found. Custom styling will be disabled.");
                        StopCustomPackage();
                        return null; // return null so that the default styling is used.
                    }
                    return File.OpenRead(currentCustomPackagePath);
                });
            }
            catch (Exception e)
            {
                Logger.Warn("Error while setting custom package '" + currentCustomPackagePath + "'. Custom styling will be disabled.", e);
                StopCustomPackage();
            }
        }

        public static void SetCustomPackageStream(Func<Stream> streamRetriever)
        {
            // A null retriever is treated as a request to stop the package.
            if(streamRetriever == null)
            {
                StopCustomPackage();
                return;
            }
                
            lock (FileStreamLock)
            {
                // The retriever is stored before the package is checked; any failure below reaches
                // the catch, whose StopCustomPackage sets it back to null.
                currentPackageStreamRetriever = streamRetriever;
                try
                {
                    using (Stream packageStream = currentPackageStreamRetriever())
                    using (ZipArchive archive = new ZipArchive(packageStream, ZipArchiveMode.Read))
                    {
                        string msgAsJson;
                        // A package without the description entry makes GetEntry return null and
                        // Open throw, which ends in the catch below.
                        using (StreamReader reader = new StreamReader(archive.GetEntry(CustomPackageInfo.PackageInfoName).Open()))
                        {
                            msgAsJson = reader.ReadToEnd();
                        }
                        CustomPackageInfo newPackageInfo = RamphastosSerializer.DeserializeForSession<CustomPackageInfo>(msgAsJson);
                        // Changed resources are the union of the old and new lists. For example,
                        // old {A, B} and new {B, C} give A, B, C, so resources the new package
                        // drops are reloaded as well. Contains relies on RamphastosResource
                        // equality to skip repeats.
                        List<RamphastosResource> changedResources = new List<RamphastosResource>();
                        if(currentPackageInfo != null)
                        {
                            foreach(RamphastosResource resource in currentPackageInfo.EmbeddedResources)
                            {
                                changedResources.Add(resource);
                            }
                        }
                        currentPackageInfo = newPackageInfo;
                        // The new cache starts with a null slot per listed resource, and content
                        // loads on first read. A repeated full namespace makes Add throw; since
                        // currentPackageInfo is already replaced, the stop in the catch reports
                        // the new package's resources.
                        packageCache = new Dictionary<string, MemoryStream>();
                        foreach (RamphastosResource embedded in newPackageInfo.EmbeddedResources.ToList())
                        {
                            packageCache.Add(embedded.GetFullNamespace(), null);
                            if (!changedResources.Contains(embedded))
                            {
                                changedResources.Add(embedded);
                            }
                        }
                        if(changedResources.Count > 0)
                        {
                            IList<string> changedFiles = new List<string>();
                            foreach(RamphastosResource resource in changedResources)
                            {
                                changedFiles.Add(resource.GetLink());
                            }
                            LiveEditTool.OnResourceChanged(changedFiles);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn("Error while setting custom package stream. Custom styling will be disabled.", e);
                    StopCustomPackage();
                }
            }
        }

        /// <summary>
        /// Sends every resource link of the current package to LiveEditTool so consumers reload
        /// their defaults, then clears all four static fields. Afterwards CustomPackageEnabled is
        /// false and Read returns null; with no package loaded, only the fields are cleared.
        /// </summary>
        public static void StopCustomPackage()
        {
            if (currentPackageInfo != null && currentPackageInfo.EmbeddedResources.ToList().Count > 0)
            {
                IList<string> changedFiles = new List<string>();
                foreach (RamphastosResource resource in currentPackageInfo.EmbeddedResources.ToList())
                {
                    changedFiles.Add(resource.GetLink());
                }
                LiveEditTool.OnResourceChanged(changedFiles);
            }
            currentCustomPackagePath = null;
            packageCache = null;
            currentPackageInfo = null;
            currentPackageStreamRetriever = null;
        }
    }
}
