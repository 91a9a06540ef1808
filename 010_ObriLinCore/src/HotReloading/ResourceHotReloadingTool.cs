/*
 * Watches source directories so that edited script and style files can be served from disk and
 * announced to listeners while hot reloading is on. Callers register served files through
 * CollectFileMapping. Watcher events go through FileChanged, which matches the changed name to a
 * registered key, remembers its full disk path in filePath and raises ResourceChanged with the
 * affected links. GetStreamRetriever then reads the current disk content for a key in filePath.
 * Mappings are collected only after StartHotReloading, and StopHotReloading discards the watchers
 * and both maps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ObriLin.Core.CustomStyling;
using ObriLin.Core.Logging;

namespace ObriLin.Core.HotReloading
{
    public static class ResourceHotReloadingTool
    {
        /// <summary>
        /// Is used to log all the background processes in this class.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(ResourceHotReloadingTool));

        /// <summary>
        /// Replaced on start and set to null on stop; StopDirectoryWatches accepts the null.
        /// </summary>
        private static IList<FileSystemWatcher> fileSystemWatchers = new List<FileSystemWatcher>();

        /// <remarks>
        /// Key: The path of the javascript/css file requested.
        /// Value: The file name on the local disk.
        /// </remarks>
        private static ConcurrentDictionary<string, string> fileMapping =
            new ConcurrentDictionary<string, string>();


        /// <remarks>
        /// Key: The path of the javascript/css file requested.
        /// Value: The absolute file path on the disk.
        /// </remarks>
        private static ConcurrentDictionary<string, string> filePath = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Gets if the hot reloading has been started.
        /// </summary>
        public static bool HotReloadingEnabled { get; private set; }

        /// <summary>
        /// Raised from the watcher callback, and OnResourceChanged never raises it with an empty
        /// list.
        /// </summary>
        public static event ResourceChangedHandler ResourceChanged;

        /// <summary>
        /// Ignored while hot reloading is off. The query string is stripped, so "/res/app.css?v=3"
        /// is stored as "/res/app.css". The first link registered for a file is kept.
        /// </summary>
        public static void CollectFileMapping(string file, string fileApiLink)
        {
            if (HotReloadingEnabled)
            {
                if (fileApiLink.Contains('?'))
                {
                    fileApiLink = fileApiLink.Split('?')[0];
                }

                if (!fileMapping.ContainsKey(file))
                {
                    fileMapping.TryAdd(file, fileApiLink);
                }
            }
        }
        
        /// <summary>
        /// A disk path is recorded only after a watcher event has matched the key, so a file that
        /// hasn't changed yet returns null, as does a file deleted since.
        /// </summary>
        public static Func<Stream> GetStreamRetriever(string file)
        {
            if (filePath.TryGetValue(file, out var result))
            {
                if (!File.Exists(result))
                {
                    return null;
                }
                
                return GetStreamRetrieverFromPath(result);
            }
            
            return null;
        }
        
        /// <summary>
        /// Each call of the returned delegate reads the whole file into memory. FileShare.ReadWrite
        /// lets the read proceed while another writer holds the file open. A read error is logged
        /// and yields null.
        /// </summary>
        private static Func<Stream> GetStreamRetrieverFromPath(string path)
        {
            return () =>
            {
                try
                {
                    var ms = new MemoryStream();
                    using (var sr = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        sr.BaseStream.CopyTo(ms);
                    }
                    
                    ms.Seek(0, SeekOrigin.Begin);
                    ms.Position = 0;
                    return ms;
                }
                catch (Exception ex)
                {
                    Logger.Error($"Could not read file '{path}' in hot reloading mode.", ex);
                    return null;
                }
            };
        }
        
        /// <summary>
        /// When the configuration disallows hot reloading, this only warns. A second start throws,
        /// but the outer catch catches that and logs it. A directory that fails to start watching
        /// is logged and skipped, and hot reloading stays enabled for the others.
        /// </summary>
        public static void StartHotReloading(IList<string> sourceDirectoriesToMonitor)
        {
            try
            {
                if (!RamphastosConfig.EnableResourceHotReloading)
                {
                    Logger.Warn("Attempt to start ResourceHotReloading has been blocked because RamphastosConfig.AllowResourceHotReloading is set to 'false'.");
                    return;
                }
                
                if (HotReloadingEnabled)
                {
                    throw new InvalidOperationException("Please stop hot-reloading before you start it.");
                }
                
                HotReloadingEnabled = true;
                fileSystemWatchers = new List<FileSystemWatcher>();
                foreach (var directory in sourceDirectoriesToMonitor)
                {
                    try
                    {
                        fileSystemWatchers.Add(StartDirectoryWatch(directory));
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Failed to start hot reloading for folder: " + directory, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to start hot reloading mode.", ex);
            }
        }
        
        private static FileSystemWatcher StartDirectoryWatch(string workingDirectory)
        {
            workingDirectory = RamphastosResourceGetter.FixPath(workingDirectory);
            // Because LastAccess is part of the filter, merely reading a watched file can raise
            // Changed.
            var watcher = new FileSystemWatcher
            {
                Path = workingDirectory.Replace('/', '\\'),
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.LastAccess,
                IncludeSubdirectories = true,
            };

            // Created goes to the same handler, so a file replaced by a newly created one is
            // handled like an edit.
            watcher.Changed += OnChanged;
            watcher.Created += OnChanged;
            watcher.EnableRaisingEvents = true;
            return watcher;
        }
        
        /// <summary>
        /// When not running, only the flag is reset. Because both maps are cleared, files must be
        /// registered again after a restart.
        /// </summary>
        public static void StopHotReloading()
        {
            if (HotReloadingEnabled)
            {
                StopDirectoryWatches();
                fileMapping = new ConcurrentDictionary<string, string>();
                filePath = new ConcurrentDictionary<string, string>();
            }

            HotReloadingEnabled = false;
        }
        
        private static void StopDirectoryWatches()
        {
            if (fileSystemWatchers == null)
            {
                return;
            }

            foreach (var watcher in fileSystemWatchers)
            {
                watcher.Changed -= OnChanged;
                watcher.Created -= OnChanged;
                watcher.Dispose();
            }

            fileSystemWatchers = null;
        }

        private static void OnChanged(object source, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Changed ||
                e.ChangeType == WatcherChangeTypes.Created)
            {
                FileChanged(e);
            }
        }

        /// <summary>
        /// Backslashes in the relative name become dots to match registered keys, so
        /// "scripts\app.js" becomes "scripts.app.js"; editor suffixes are cut afterwards.
        /// </summary>
        private static void FileChanged(FileSystemEventArgs e)
        {
            IList<string> filesChanged = new List<string>();
            var usedName = e.Name.Replace("\\", ".");
            CutVisualStudioFileAdditions(ref usedName);
            // Remembered so that a save written through a ___jb_tmp___ file gets a short pause
            // before listeners hear of it.
            var isRiderIdeFileStartWriteProcess = CutRiderIdeFileAdditions(ref usedName);

            if (fileMapping.TryGetValue(usedName, out var usedApiLink))
            {
                filesChanged.Add(usedApiLink);

                // Only the first disk path seen for a key is stored; later events for that key
                // keep it.
                if (!filePath.ContainsKey(usedName))
                {
                    var usedFullName = e.FullPath;
                    CutVisualStudioFileAdditions(ref usedFullName);
                    CutRiderIdeFileAdditions(ref usedFullName);
                    filePath.TryAdd(usedName, usedFullName);
                }
            }
            else
            {
                // Unknown names fall back to a suffix match that is used only when exactly one key
                // matches. For example, "app.js" matches "scripts.app.js" on its own, but not when
                // "lib.app.js" also exists.
                var similarList = fileMapping.Keys.Where(s => s.EndsWith(usedName)).ToList();
                if (similarList.Count == 1 && fileMapping.TryGetValue(similarList[0], out usedApiLink))
                {
                    // The short name becomes an alias so the next event finds it directly, while
                    // the disk path is stored under the matched full key.
                    fileMapping.TryAdd(usedName, usedApiLink);
                    var usedFullName = e.FullPath;
                    CutVisualStudioFileAdditions(ref usedFullName);
                    CutRiderIdeFileAdditions(ref usedFullName);
                    filePath.TryAdd(similarList[0], usedFullName);
                    filesChanged.Add(usedApiLink);
                }
            }
            
            if (filesChanged.Count > 0)
            {
                if (isRiderIdeFileStartWriteProcess)
                {
                    // Blocks the watcher's thread for 200 ms, so listeners are notified only after
                    // that pause.
                    Task.Run(async () => { await Task.Delay(200); }).Wait();
                }
                OnResourceChanged(filesChanged);
            }
        }

        /// <summary>
        /// Everything from the first '~' on is dropped, so "app.css~1" becomes "app.css".
        /// </summary>
        private static void CutVisualStudioFileAdditions(ref string path)
        {
            if (path.Contains('~')) // Visual Studio File Additions
            {
                path = path.Split('~')[0];
            }
        }

        /// <summary>
        /// Cuts at the first ___jb_tmp___ marker and reports whether one was found;
        /// "app.js___jb_tmp___" becomes "app.js" and returns true.
        /// </summary>
        private static bool CutRiderIdeFileAdditions(ref string path)
        {
            if (path.Contains("___jb_tmp___")) // Here we fix some Rider specific things.
            {
                path = path.Split(new[] { "___jb_tmp___" }, StringSplitOptions.None)[0];
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Nothing is raised when there are no subscribers or the list is empty.
        /// </summary>
        internal static void OnResourceChanged(IList<string> fileUrls)
        {
            if (ResourceChanged != null)
            {
                if (fileUrls.Count == 0)
                {
                    return;
                }
                
                ResourceChanged.Invoke(fileUrls);
            }
        }
    }
}
