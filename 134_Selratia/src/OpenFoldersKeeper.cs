using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Text;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Newtonsoft.Json;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;

namespace Selratia
{
    /// <summary>
    /// Class to store open folders in a Singleton
    /// </summary>
    [Serializable()]
    public class OpenFoldersKeeper : ISerializable
    {
        /// <summary>
        /// May be null when the service locator is not ready, hence every log call uses ?.
        /// </summary>
        private static readonly Selratia.Framework.Interfaces.IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger<OpenFoldersKeeper>();
        #region Fields

        [NonSerialized]
        private static volatile OpenFoldersKeeper instance;
        [NonSerialized]
        private const string Filename = @"\OpenFolders3.bin";

        /// <summary>
        /// Guards only lazy creation; saving and loading lock on the type object instead.
        /// </summary>
        private static readonly object SyncRoot = new Object();

        private const string OpenFoldersSerializationKey = "openFolders";
        private const string LastSelectedFolderSerializationKey = "lastSelectedFolder";
        private const string LastSelectedFolderTimeStampSerializationKey = "lastSelectedFolderTimeStamp";
        private const string LastSelectedItemSerializationKey = "lastSelectedItem";

        /// <summary>
        /// Open folder ids per folder type, keyed by the integer value of FolderType.
        /// </summary>
        private IDictionary<int, ISet<Guid>> openFolders;
        private IDictionary<int, Guid> lastSelectedFolder;
        private IDictionary<int, DateTime> lastSelectedFolderTimeStamp;
        /// <summary>
        /// Last selected item per folder id.
        /// </summary>
        private IDictionary<Guid, Guid> lastSelectedItem;

        #endregion /* Fields */

        #region Properties
        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OpenFoldersKeeper Instance
        {
            get
            {
                // Double-checked creation: the volatile field and the second test inside the lock
                // make sure only one instance is created and loaded.
                if (instance == null)
                {
                    // lock on a static object for thread-safety against multithreading start.
                    lock (SyncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new OpenFoldersKeeper();
                            // Loading happens inside the lock, so no other thread sees the
                            // instance before its stored state is applied.
                            instance.LoadFromDisk();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion /* Properties */

        #region Methods
        /// <summary>
        /// Prevents a default instance of the <see cref="OpenFoldersKeeper"/> class from being created.
        /// </summary>
        private OpenFoldersKeeper()
        {
            this.InitFields();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFoldersKeeper"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public OpenFoldersKeeper(SerializationInfo info, StreamingContext context)
        {
            try
            {
                this.openFolders = (Dictionary<int, ISet<Guid>>)info.GetValue(OpenFoldersSerializationKey, typeof(Dictionary<int, ISet<Guid>>));
                this.lastSelectedFolder = (Dictionary<int, Guid>)info.GetValue(LastSelectedFolderSerializationKey, typeof(Dictionary<int, Guid>));
                this.lastSelectedFolderTimeStamp = (Dictionary<int, DateTime>)info.GetValue(LastSelectedFolderTimeStampSerializationKey, typeof(Dictionary<int, DateTime>));
                this.lastSelectedItem = (Dictionary<Guid, Guid>)info.GetValue(LastSelectedItemSerializationKey, typeof(Dictionary<Guid, Guid>));
            }
            catch (Exception ex)
            {
                Log?.Error(ex.Message, ex);
                // All four dictionaries are reset together, so a partly read state is never kept.
                this.InitFields();
            }
        }

        private void InitFields()
        {
            this.openFolders = new Dictionary<int, ISet<Guid>>();
            this.lastSelectedFolder = new Dictionary<int, Guid>();
            this.lastSelectedFolderTimeStamp = new Dictionary<int, DateTime>();
            this.lastSelectedItem = new Dictionary<Guid, Guid>();
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> with information about the object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"></see>) for this serialization.</param>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have the required permission.</exception>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys must match the ones read by the serialization constructor.
            info.AddValue(OpenFoldersSerializationKey, this.openFolders);
            info.AddValue(LastSelectedFolderSerializationKey, this.lastSelectedFolder);
            info.AddValue(LastSelectedFolderTimeStampSerializationKey, this.lastSelectedFolderTimeStamp);
            info.AddValue(LastSelectedItemSerializationKey, this.lastSelectedItem);
        }

        /// <summary>
        /// Saves to disk.
        /// </summary>
        public void SaveToDisk()
        {
            // Locks on the type object, which also serialises saving against LoadFromDisk.
            lock (typeof(OpenFoldersKeeper))
            {
                try
                {

                    // The configuration directory is created first, so writing works on a fresh
                    // profile.
                    ServiceLocator.ObjectFactory.Create<IFileService>()
                        .CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.UserConfigurationPath);

                    // The old file is removed before a new one is created; if writing then fails,
                    // the previous settings are gone.
                    File.Delete(ColibriPaths.Instance.UserConfigurationPath + Filename);
                    using (var output = new FileStream(ColibriPaths.Instance.UserConfigurationPath + Filename, FileMode.Create))
                    {
                        // The file holds indented JSON in UTF-8 despite its .bin extension.
                        var json = JsonConvert.SerializeObject(this, Formatting.Indented);
                        using (var streamWriter = new StreamWriter(output, Encoding.UTF8))
                        {
                            streamWriter.Write(json);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Save errors are only logged; callers never see them.
                    Log?.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Loads from disk.
        /// </summary>
        public void LoadFromDisk()
        {
            lock (typeof(OpenFoldersKeeper))
            {
                // With no file present, the defaults set by the constructor stay in place.
                if (!File.Exists(ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.UserConfigurationPath, Filename)))
                {
                    return;
                }
                using (var input = new FileStream(ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.UserConfigurationPath, Filename), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    try
                    {
                        using (var streamReader = new StreamReader(input, Encoding.UTF8))
                        {
                            // A null result, such as from an empty file, leaves the current state
                            // unchanged.
                            var ofc = JsonConvert.DeserializeObject<OpenFoldersKeeper>(streamReader.ReadToEnd());
                            if (ofc == null)
                            {
                                return;
                            }
                            // Each dictionary is replaced only if present in the file, so a
                            // missing entry keeps its empty default instead of becoming null.
                            if (ofc.openFolders != null)
                            {
                                this.openFolders = ofc.openFolders;
                            }
                            if (ofc.lastSelectedFolder != null)
                            {
                                this.lastSelectedFolder = ofc.lastSelectedFolder;
                            }
                            if (ofc.lastSelectedFolderTimeStamp != null)
                            {
                                this.lastSelectedFolderTimeStamp = ofc.lastSelectedFolderTimeStamp;
                            }
                            if (ofc.lastSelectedItem != null)
                            {
                                this.lastSelectedItem = ofc.lastSelectedItem;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A corrupt or incompatible file is logged and ignored; the defaults stay
                        // in use.
                        Log?.Error("Could not load the list of open folders from disk! Using default values now. Error: " + ex.Message);
                        // do not worry if loading does not work (due to changed serializables), simply do not load.
                    }
                }
            }
        }

        /// <summary>
        /// Gets the last selected folder.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <returns></returns>
        public Guid GetLastSelectedFolder(FolderType folderType)
        {
            if (this.lastSelectedFolder.TryGetValue((int)folderType, out var result))
            {
                return result;
            }
            // Guid.Empty means no folder was recorded for this type.
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the last selected folder time stamp.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <returns></returns>
        public DateTime GetLastSelectedFolderTimeStamp(FolderType folderType)
        {
            if (this.lastSelectedFolderTimeStamp.TryGetValue((int)folderType, out var result))
            {
                return result;
            }
            // DateTime.MinValue means no selection time is known.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Sets the last selected folder.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="folderId">The folder id.</param>
        public void SetLastSelectedFolder(FolderType folderType, Guid folderId)
        {
            this.lastSelectedFolder[(int)folderType] = folderId;
            // Stores local time, set together with the folder so both maps stay in step.
            this.lastSelectedFolderTimeStamp[(int)folderType] = DateTime.Now;
        }

        /// <summary>
        /// Gets the last selected item.
        /// </summary>
        /// <param name="folderId">The id of the folder.</param>
        /// <returns></returns>
        public Guid GetLastSelectedItem(Guid folderId)
        {
            if (this.lastSelectedItem.TryGetValue(folderId, out var result))
            {
                return result;
            }
            // Guid.Empty means no item was recorded for this folder.
            return Guid.Empty;
        }

        /// <summary>
        /// Sets the last selected item.
        /// </summary>
        /// <param name="folderId">The id of the folder.</param>
        /// <param name="itemGuid">The item unique id.</param>
        public void SetLastSelectedItem(Guid folderId, Guid itemGuid)
        {
            this.lastSelectedItem[folderId] = itemGuid;
        }

        /// <summary>
        /// Creates an empty set on first access, so even read-only queries add an entry for the
        /// type.
        /// </summary>
        private ISet<Guid> GetOpenFoldersPerType(FolderType folderType)
        {
            if (!this.openFolders.ContainsKey((int)folderType))
            {
                this.openFolders.Add((int)folderType, new HashSet<Guid>());
            }
            return this.openFolders[(int)folderType];
        }

        /// <summary>
        /// Resets open folders of a folder type.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        public void ClearOpenFoldersOfType(FolderType folderType)
        {
            if (this.openFolders.ContainsKey((int)folderType))
            {
                this.openFolders.Remove((int)folderType);
            }
        }

        /// <summary>
        /// Determines whether  the specified folder is open.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="folderId">The folder id.</param>
        /// <returns>
        /// 	<c>true</c> if [is folder open] [the specified folder type]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFolderOpen(FolderType folderType, Guid folderId)
        {
            // Unknown types are created as empty sets here and then saved with the file.
            var folderSet = this.GetOpenFoldersPerType(folderType);
            return folderSet.Contains(folderId);
        }

        /// <summary>
        /// Registers the folder as open.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="folderId">The folder id.</param>
        public void SetFolderOpen(FolderType folderType, Guid folderId)
        {
            var folderSet = this.GetOpenFoldersPerType(folderType);
            folderSet.Add(folderId);
        }

        /// <summary>
        /// Registers a folder as closed.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="folderId">The folder id.</param>
        public void SetFolderClose(FolderType folderType, Guid folderId)
        {
            var folderSet = this.GetOpenFoldersPerType(folderType);
            // Removing an id that is not open does nothing.
            folderSet.Remove(folderId);
        }

        /// <summary>
        /// Clears all settings.
        /// </summary>
        public void Clear()
        {
            // Only memory is cleared; the file changes on the next SaveToDisk.
            this.openFolders.Clear();
            this.lastSelectedFolder.Clear();
            this.lastSelectedFolderTimeStamp.Clear();
            this.lastSelectedItem.Clear();
        }
        #endregion/* Methods */
    }
}
