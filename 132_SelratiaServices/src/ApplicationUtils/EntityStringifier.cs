/*
 * Turns entities into a pipe-delimited clipboard string and back, and checks and carries out a
 * paste of such a string into a target folder. An entry records the command, a data type, an
 * optional content type, a timestamp, the source database name and the Oids of the copied
 * elements. Only export entries also carry the compressed serialized elements; copy and cut
 * entries point at existing rows by Oid alone. Parsing splits on '|' and resolves type names
 * through a map, built on first use, from folder content-type names to entity types.
 * PasteStringifiedElementAsync runs IsPasteCmdAllowedAsync first, then parses the string again and
 * hands the entry to the copy, cut or export handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.ApplicationUtils.Paste;
using Newtonsoft.Json.Linq;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Services.ApplicationUtils
{
    /// <summary>
    /// Holds no state of its own apart from the name-to-type map, which is built on first use and
    /// then reused for the life of the instance.
    /// </summary>
    public class EntityStringifier : IEntityStringifier
    {
        private readonly ISerializationService serializationService;
        private readonly IStreamCompressor streamCompressor;
        private readonly IColibriLoggerSingleton log;
        private readonly IRepositoryService repositoryService;
        private readonly IFolderRepository folderRepository;
        private readonly IObjectFactory objectFactory;
        private readonly IBlobMigrationService blobMigrationService;
        /// <summary>
        /// Its ReadonlyColibriDbConnection.DisplayName is written into each entry and later
        /// compared with the pasting database to tell whether the source and target are the same
        /// database.
        /// </summary>
        private readonly IUserDbConnection userDbConnection;

        /// <summary>
        /// Filled by CreateTypeNameToTypeDict the first time the TypeNameToTypeDict property is
        /// read; until then it is null.
        /// </summary>
        private Dictionary<string, Type> typeNameToTypeDict;

        public EntityStringifier(ISerializationService serializationService,
                                 IStreamCompressor streamCompressor,
                                 IColibriLoggerSingleton log,
                                 IRepositoryService repositoryService,
                                 IFolderRepository folderRepository,
                                 IObjectFactory objectFactory,
                                 IBlobMigrationService blobMigrationService,
                                 IUserDbConnection userDbConnection)
        {
            this.serializationService = serializationService;
            this.streamCompressor = streamCompressor;
            this.log = log;
            this.repositoryService = repositoryService;
            this.folderRepository = folderRepository;
            this.objectFactory = objectFactory;
            this.blobMigrationService = blobMigrationService;
            this.userDbConnection = userDbConnection;
        }

        /// <summary>
        /// Builds the entry for a single element and turns it into the clipboard string in one
        /// call.
        /// </summary>
        public string GetStringifiedElement<T>(T element, ClipboardCommandType commandType, FolderType folderType, bool folderWrapper = false)
        {
            ClipboardEntry<T> clipboardEntry = GetClipboardEntryFromElement<T>(element, commandType, folderType, folderWrapper);
            return ClipboardEntryToString<T>(clipboardEntry);
        }

        /// <summary>
        /// Same as GetStringifiedElement, but all elements in the list share one entry, one Oid
        /// list and one timestamp.
        /// </summary>
        public string GetStringifiedElements<T>(IList<T> elementList, ClipboardCommandType commandType, FolderType folderType, bool folderWrapper = false)
        {
            ClipboardEntry<T> clipboardEntry = GetClipboardEntryFromElements<T>(elementList, commandType, folderType, folderWrapper);
            return ClipboardEntryToString<T>(clipboardEntry);
        }

        /// <summary>
        /// Returns an entry whose Data is a new one-item list holding the element, so the same
        /// entry shape serves one element or many.
        /// </summary>
        public ClipboardEntry<T> GetClipboardEntryFromElement<T>(T element, ClipboardCommandType commandType, FolderType folderType, bool folderWrapper = false)
        {
            ClipboardEntry<T> clipboardEntry = new ClipboardEntry<T>();
            clipboardEntry.ClipboardCommandType = commandType;
            // A folder wrapper entry is tagged with the FolderWrapper type name and keeps the
            // folder's content type separately. That later lets IsPasteCmdAllowedAsync check the
            // target folder's content type.
            if (folderWrapper)
            {
                clipboardEntry.DataType = typeof(Selratia.Domain.DbEntities.FolderAggregate.FolderWrapper).Name;
                clipboardEntry.ContentDataType = folderType?.ContentType?.Name;
            }
            else
            {               
                // The folder's content type name wins when it is set. For example, with T =
                // ModelBase and a folder whose ContentType.Name is "Standard", DataType becomes
                // "Standard"; with no folder type it stays "ModelBase".
                clipboardEntry.DataType = string.IsNullOrWhiteSpace(folderType?.ContentType?.Name) ? typeof(T).Name : folderType.ContentType.Name;
            }
            // The prefix is kept in the stored value, so readers compare with EndsWith on the
            // display name instead of testing equality.
            clipboardEntry.OriginDatabase = "OriginDatabase=" + userDbConnection.ReadonlyColibriDbConnection.DisplayName;
            clipboardEntry.Date = DateTime.UtcNow;

            // Any T equal to ModelBase or derived from it at any depth gets Oids, as in the list
            // version, which walks the whole base chain as well.
            if (IsTTypeofModelBase(typeof(T)))
            {
                IList<Guid> referenceOids = new List<Guid>();
                ModelBase modelBaseElement = element as ModelBase;
                if (modelBaseElement != null)
                {
                    // The Oid is taken before the element is uncoupled, so the entry still refers
                    // to the element as it is stored.
                    referenceOids.Add(modelBaseElement.Oid);

                    (element as IClipboardPasteableWithPropertiesToDetach)?.UncoupleItemsForClipboardExport();
                }
                clipboardEntry.ReferenceOids = referenceOids;
            }
            else if (typeof(T) == typeof(IPreviewElement) || typeof(T).BaseType == typeof(IPreviewElement))
            {
                IList<Guid> referenceOids = new List<Guid>();
                IPreviewElement modelBaseElement = element as IPreviewElement;
                if (modelBaseElement != null)
                {
                    referenceOids.Add(modelBaseElement.Oid);
                }
                clipboardEntry.ReferenceOids = referenceOids;
            }

            IList<T> elementList = new List<T>();
            elementList.Add(element);
            clipboardEntry.Data = elementList;
            return clipboardEntry;
        }

        /// <summary>
        /// When ReferenceOids is set, its order follows the input list. Items that fail the cast
        /// add nothing to it, so it can be shorter than Data.
        /// </summary>
        public ClipboardEntry<T> GetClipboardEntryFromElements<T>(IList<T> elementList, ClipboardCommandType commandType, FolderType folderType, bool folderWrapper = false)
        {
            ClipboardEntry<T> clipboardEntry = new ClipboardEntry<T>();
            clipboardEntry.ClipboardCommandType = commandType;
            if (folderWrapper)
            {
                clipboardEntry.DataType = typeof(Selratia.Domain.DbEntities.FolderAggregate.FolderWrapper).Name;
                clipboardEntry.ContentDataType = folderType?.ContentType?.Name;
            }
            else
            {                
                clipboardEntry.DataType = string.IsNullOrWhiteSpace(folderType?.ContentType?.Name) ? typeof(T).Name : folderType.ContentType.Name;
            }
            clipboardEntry.OriginDatabase = "OriginDatabase=" + userDbConnection.ReadonlyColibriDbConnection.DisplayName;
            clipboardEntry.Date = DateTime.UtcNow;

            // IsTTypeofModelBase walks the whole base class chain, so T may be ModelBase or any
            // class derived from it.
            if (IsTTypeofModelBase(typeof(T)))
            {
                IList<Guid> referenceOids = new List<Guid>();

                foreach (var item in elementList)
                {
                    ModelBase modelBaseElement = item as ModelBase;
                    if (modelBaseElement != null)
                    {
                        referenceOids.Add(modelBaseElement.Oid);
                    }

                    (item as IClipboardPasteableWithPropertiesToDetach)?.UncoupleItemsForClipboardExport();
                }
                clipboardEntry.ReferenceOids = referenceOids;
            }
            else if (IsTTypeofPreviewElement(typeof(T)))
            {
                IList<Guid> referenceOids = new List<Guid>();
                foreach (var item in elementList)
                {
                    IPreviewElement modelBaseElement = item as IPreviewElement;
                    if (modelBaseElement != null)
                    {
                        referenceOids.Add(modelBaseElement.Oid);
                    }
                }
                clipboardEntry.ReferenceOids = referenceOids;
            }

            // The caller's list is stored as-is, not copied, so later changes to it show up in the
            // entry.
            clipboardEntry.Data = elementList;
            return clipboardEntry;
        }

        /// <summary>
        /// Recurses through BaseType until it meets ModelBase (true) or runs out of base types at
        /// null (false). A null input returns false at once.
        /// </summary>
        private bool IsTTypeofModelBase(Type currentType)
        {
            if (currentType != null)
            {
                if (currentType == typeof(ModelBase))
                {
                    return true;
                }
                else
                {
                    return IsTTypeofModelBase(currentType.BaseType);
                }
            }
            return false;
        }

        /// <summary>
        /// Same recursion as IsTTypeofModelBase, but it compares each class in the BaseType chain
        /// with IPreviewElement.
        /// </summary>
        private bool IsTTypeofPreviewElement(Type currentType)
        {
            if (currentType != null)
            {
                if (currentType == typeof(IPreviewElement))
                {
                    return true;
                }
                else
                {
                    return IsTTypeofPreviewElement(currentType.BaseType);
                }
            }
            return false;
        }

        /// <summary>
        /// Copy and Cut produce only the header, ending in '|' with an empty data field. Any other
        /// command, export included, appends the compressed serialized list after that trailing
        /// '|'. Either way, splitting the result on '|' gives seven fields.
        /// </summary>
        private string ClipboardEntryToString<T>(ClipboardEntry<T> clipboardEntry)
        {
            string clipboardCommandTypeString;
            string referenceOidsAsString = string.Empty;
            // With no Oids the field stays empty, so the header still has its six separators.
            if (clipboardEntry.ReferenceOids != null && clipboardEntry.ReferenceOids.Count > 0)
            {
                referenceOidsAsString = ReferenceOidsToString(clipboardEntry.ReferenceOids);
            }

            if (clipboardEntry.ClipboardCommandType == ClipboardCommandType.Copy ||
                clipboardEntry.ClipboardCommandType == ClipboardCommandType.Cut)
            {
                clipboardCommandTypeString = GetClipboardCommandTypeString<T>(clipboardEntry, referenceOidsAsString);
            }
            else
            {
                // The elements are serialized in the ClipboardExport context; a null or empty
                // compression result adds nothing after the header.
                string compressedData = CompressData(clipboardEntry.Data, SerializationContext.ClipboardExport);
                clipboardCommandTypeString = GetClipboardCommandTypeString(clipboardEntry, referenceOidsAsString) + (string.IsNullOrEmpty(compressedData) ? "" : compressedData);
            }

            return clipboardCommandTypeString;
        }

        private string GetClipboardCommandTypeString<T>(ClipboardEntry<T> clipboardEntry, string referenceOidsAsString)
        {
            string clipboardCommandTypeString;
            // Field order is command|DataType|ContentDataType|Date|OriginDatabase|Oids| and must
            // match the indexes used in ClipboardEntryFromString and GetTypeOfStringifiedData.
            // Example: "Copy|Standard||<date>|OriginDatabase=Db1|{g1,g2}|". Date.ToString() uses
            // the current culture's format.
            clipboardCommandTypeString = ClipboardCommandTypeToString(clipboardEntry.ClipboardCommandType) + "|" +
                                         (string.IsNullOrEmpty(clipboardEntry.DataType) ? "" : clipboardEntry.DataType) + "|" +
                                         (string.IsNullOrEmpty(clipboardEntry.ContentDataType) ? "" : clipboardEntry.ContentDataType) + "|" +
                                         clipboardEntry.Date.ToString() + "|" +
                                         (string.IsNullOrEmpty(clipboardEntry.OriginDatabase) ? "" : clipboardEntry.OriginDatabase) + "|" +
                                         referenceOidsAsString + "|";
            return clipboardCommandTypeString;
        }

        /// <summary>
        /// Example: Oids a and b give "{a,b}". The trailing comma left by the loop is trimmed
        /// before the closing brace is added. Callers pass at least one Oid.
        /// </summary>
        private string ReferenceOidsToString(IList<Guid> referenceOids)
        {
            string refereceOidsAsString = "{";
            foreach (Guid referenceOid in referenceOids)
            {
                refereceOidsAsString += referenceOid.ToString() + ",";
            }
            refereceOidsAsString = refereceOidsAsString.Trim().TrimEnd(',') + "}";
            return refereceOidsAsString;
        }

        /// <summary>
        /// Reverses ReferenceOidsToString. Pieces that do not parse as Guids are skipped, so an
        /// empty field gives an empty list rather than an error.
        /// </summary>
        private IList<Guid> ReferenceOidsFromString(string referenceOidString)
        {
            IList<Guid> referenceOids = new List<Guid>();
            referenceOidString = referenceOidString.TrimStart('{').TrimEnd('}');
            var referenceOidStringsArr = referenceOidString.Split(',');
            foreach (string s in referenceOidStringsArr)
            {
                Guid oid;
                if (Guid.TryParse(s, out oid))
                {
                    referenceOids.Add(oid);
                }
            }
            return referenceOids;
        }

        /// <summary>
        /// Values outside the four handled cases give an empty string, which
        /// ClipboardCommandTypeFromString reads back as Unknown.
        /// </summary>
        private string ClipboardCommandTypeToString(ClipboardCommandType clipboardCommandType)
        {
            string clipboardCommandTypeString = "";

            if (clipboardCommandType == ClipboardCommandType.Unknown)
                clipboardCommandTypeString = nameof(ClipboardCommandType.Unknown);
            else if (clipboardCommandType == ClipboardCommandType.Copy)
                clipboardCommandTypeString = nameof(ClipboardCommandType.Copy);
            else if (clipboardCommandType == ClipboardCommandType.Cut)
                clipboardCommandTypeString = nameof(ClipboardCommandType.Cut);
            else if (clipboardCommandType == ClipboardCommandType.ExportToClipboard)
                clipboardCommandTypeString = nameof(ClipboardCommandType.ExportToClipboard);

            return clipboardCommandTypeString;
        }

        /// <summary>
        /// Matches the exact, case-sensitive names written by ClipboardCommandTypeToString. Any
        /// other text, "Unknown" included, gives Unknown.
        /// </summary>
        private ClipboardCommandType ClipboardCommandTypeFromString(string clipboardCommandTypeAsString)
        {
            ClipboardCommandType clipboardCommandType = ClipboardCommandType.Unknown;
            
            if (clipboardCommandTypeAsString.Equals(nameof(ClipboardCommandType.Copy)))
                clipboardCommandType = ClipboardCommandType.Copy;
            else if (clipboardCommandTypeAsString.Equals(nameof(ClipboardCommandType.Cut)))
                clipboardCommandType = ClipboardCommandType.Cut;
            else if (clipboardCommandTypeAsString.Equals(nameof(ClipboardCommandType.ExportToClipboard)))
                clipboardCommandType = ClipboardCommandType.ExportToClipboard;

            return clipboardCommandType;
        }

        /// <summary>
        /// Returns null when the string does not split into exactly seven fields. A Copy or Cut
        /// header has an empty seventh field, and an export carries its compressed data there.
        /// </summary>
        private ClipboardEntry<T> ClipboardEntryFromString<T>(string stringifiedElement)
        {
            string[] splitResult = SplitStringifiedData(stringifiedElement);

            if (splitResult.Length != 7)
            {
                log.Debug("Clipboard string split != 7, not valid!");
                return null;
            }

            var clipboardEntry = new ClipboardEntry<T>();

            clipboardEntry.ClipboardCommandType = ClipboardCommandTypeFromString(splitResult[0]);
            clipboardEntry.DataType = splitResult[1];
            clipboardEntry.ContentDataType = splitResult[2];
            // A date that cannot be parsed, for example one written under another culture's
            // format, is replaced by the current UTC time rather than rejecting the entry.
            if (!DateTime.TryParse(splitResult[3], out var date))
            {
                date = DateTime.UtcNow;
            }
            clipboardEntry.Date = date;
            clipboardEntry.OriginDatabase = splitResult[4];
            clipboardEntry.ReferenceOids = ReferenceOidsFromString(splitResult[5]);

            // DataType is resolved through the name map; a name that is not in the map gives null
            // here.
            Type dataType = GetTypeByName(clipboardEntry.DataType);

            var result = DecompressData(dataType, splitResult[6], SerializationContext.ClipboardExport);
            // OfType keeps only items of type T, so items that deserialized to other types are
            // dropped.
            clipboardEntry.Data = result != null ? result.OfType<T>().ToList() : null;
            return clipboardEntry;
        }

        private string[] SplitStringifiedData(string stringifiedElement)
        {
            return stringifiedElement.Split('|');
        }

        /// <summary>
        /// The serializer writes straight into the compressor's stream, and the compressor returns
        /// the result as a string.
        /// </summary>
        private string CompressData<T>(IList<T> elementList, SerializationContext serializationContext)
        {
            
            string compressedData = streamCompressor.Compress((Stream stream) =>
            {
                serializationService.Serialize<IList<T>>(elementList, stream, serializationContext);
                return;
            }
            );
            
            return compressedData;
        }

        /// <summary>
        /// Returns a non-generic IList. It is either what the serializer returns for the whole
        /// text, or a List&lt;object&gt; of items deserialized one at a time.
        /// </summary>
        private IList DecompressData(Type type, string compressedData, SerializationContext serializationContext)
        {
            try
            {

                string unCompressedString = streamCompressor.DeCompress(compressedData);

                // Text that is not a JSON array, or a target type that is itself a List<>, is
                // handed to the serializer whole. Only arrays bound for an element type are split
                // into items.
                if (!unCompressedString.StartsWith("[")
                    || type.IsGenericType
                    && typeof(List<>) == type.GetGenericTypeDefinition())
                {
                    return serializationService.Deserialize(type, unCompressedString, serializationContext) as IList;
                }

                // Migrate each item to the latest data format before deserializing it
                var items = JArray.Parse(unCompressedString)
                .Select(j => JToken.Parse(blobMigrationService.Migrate(j.ToString(), type)))
                .Select(i => serializationService.Deserialize(type, i.ToString(), serializationContext));

                return items.ToList();
            }
            catch (Exception ex)
            {
                log.Warn("Could not deserialize data.", ex);
                return new List<ModelBase>();
            }

        }

        /// <summary>
        /// Returns (allowed, message); the message is a localized reason when allowed is false.
        /// Checks run in order: empty input, parse, IClipboardPasteable target type, then for Copy
        /// and Cut only, whether the referenced rows exist in this database. Export and Unknown
        /// entries pass once the first three checks succeed.
        /// </summary>
        public async System.Threading.Tasks.Task<Tuple<bool, string>> IsPasteCmdAllowedAsync(string stringifiedElement,
            FolderType folderType,
            Type type,
            Type contentType,
            System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                string message = string.Empty;

                if (string.IsNullOrWhiteSpace(stringifiedElement))
                {
                    message = LiteralsResx.EMPTY;
                    log.Debug(nameof(IsPasteCmdAllowedAsync) + ": stringifiedElement is empty");
                    return new Tuple<bool, string>(false, message);
                }

                // The entry is parsed as ModelBase only to read its header and Oids here; the data
                // field is not used by these checks.
                ClipboardEntry<ModelBase> clipboardEntry = ClipboardEntryFromString<ModelBase>(stringifiedElement);

                if (clipboardEntry == null)
                {
                    message = LiteralsResx.EMPTY;
                    log.Debug(nameof(IsPasteCmdAllowedAsync) + ": clipboardEntry is empty");
                    return new Tuple<bool, string>(false, message);
                }

                // A null type also fails this check, since IsAssignableFrom returns false for
                // null.
                if (!typeof(IClipboardPasteable).IsAssignableFrom(type))
                {
                    message = LiteralsResx.INVALID;
                    log.InfoFormat(nameof(IsPasteCmdAllowedAsync) + ": " + nameof(IClipboardPasteable) + " is not assignable from {0}", type?.Name);
                    return new Tuple<bool, string>(false, message);
                }

                if (clipboardEntry.ClipboardCommandType == ClipboardCommandType.Copy ||
                    clipboardEntry.ClipboardCommandType == ClipboardCommandType.Cut)
                {
                    // Copy and Cut carry only Oids, so they can succeed only in the database that
                    // produced them. OriginDatabase holds "OriginDatabase=<name>", so EndsWith
                    // matches the current database's display name.
                    if (clipboardEntry.ReferenceOids != null &&  clipboardEntry.ReferenceOids.Count > 0
                        && clipboardEntry.OriginDatabase.EndsWith(userDbConnection.ReadonlyColibriDbConnection.DisplayName))
                    {
                        // True when the target type is FolderWrapper or one of its base types,
                        // that is, when whole folders are pasted.
                        if (type.IsAssignableFrom(typeof(Selratia.Domain.DbEntities.FolderAggregate.FolderWrapper)))
                        {
                            // The content type resolved for the target folder, from its
                            // ContentType name or else from contentType's own name, must be
                            // assignable to contentType. An unmapped name resolves to null, which
                            // fails this check.
                            if (contentType == null || !contentType.IsAssignableFrom(GetTypeByName(folderType, contentType)))
                            {
                                message = LiteralsResx.INVALID;
                                log.DebugFormat(nameof(IsPasteCmdAllowedAsync) + ": paste not allowed, content type '{0}' is not assignable from {1}, target folder type is {2}",
                                    contentType, GetTypeByName(folderType, contentType), folderType.DisplayName);
                                return new Tuple<bool, string>(false, message);
                            }
                            var folderFilterSet = new FolderFilterSet();
                            // The folder lookup is limited both to the copied Oids and to the
                            // current user's groups, so folders the user cannot see count as
                            // missing.
                            folderFilterSet.AddPrimaryKeys(clipboardEntry.ReferenceOids);

                            folderFilterSet.AddUserGroups(objectFactory.Create<IUserState>().GetUserGroups());

                            var items = await folderRepository.GetByFilterAsync(folderFilterSet, cancellationToken).ConfigureAwait(false);

                            if (items == null || items.Count == 0)
                            {
                                message = LiteralsResx.EMPTY;
                                log.Debug(nameof(IsPasteCmdAllowedAsync) + ": paste not allowed, elements empty");
                                return new Tuple<bool, string>(false, message);
                            }

                            // Only the first folder found is compared with the target folder type;
                            // its folder type must equal the target's exactly.
                            if (items[0].FolderTypeClass != folderType)
                            {
                                message = LiteralsResx.INVALID;
                                log.DebugFormat(nameof(IsPasteCmdAllowedAsync) + ": paste not allowed, origin folder type is {0}, target folder type is {1}",
                                    items[0].FolderTypeClass.DisplayName, folderType.DisplayName);
                                return new Tuple<bool, string>(false, message);
                            }
                        }
                        else
                        {
                            // For element pastes the repository builds a filter for the element
                            // type over the copied Oids. At least one referenced element must
                            // still exist.
                            FolderPkFilterSet filterSet = repositoryService.GetFilterSetByElementType(type, clipboardEntry.ReferenceOids.ToArray());

                            var items = await repositoryService.GetByFilterAsync<ICloneableDetailEntity>(type, filterSet, cancellationToken).ConfigureAwait(false);

                            if (items == null || items.Count == 0)
                            {
                                message = LiteralsResx.EMPTY;
                                log.Debug(nameof(IsPasteCmdAllowedAsync) + ": elements empty");
                                return new Tuple<bool, string>(false, message);
                            }
                        }
                    }
                    else
                    {
                        // Reached when the Oids are empty or the entry comes from another
                        // database. The message points the user to Export to Clipboard, which
                        // carries the data itself.
                        message = LiteralsResx.SomeDataIsMissing + ". " + LiteralsResx.UseExportToClipboard + ".";
                        log.Debug(nameof(IsPasteCmdAllowedAsync) + ": Please use 'Export to Clipboard' to copy an Element from another Database.");
                        return new Tuple<bool, string>(false, message);
                    }
                }
                return new Tuple<bool, string>(true, message);
            }
            catch (Exception ex)
            {
                // Any exception, such as a null OriginDatabase or folderType, turns into a denial
                // whose message is the exception text.
                log.Error(nameof(IsPasteCmdAllowedAsync), ex);
                return new Tuple<bool, string>(false, ex.Message);
            }
        }

        /// <summary>
        /// Reads only the header: fields 0, 1, 2 and 4. Five fields are enough, and the data field
        /// is not decompressed. Returns null when the input is empty, has too few fields, or names
        /// a type that is not in the map.
        /// </summary>
        public Type GetTypeOfStringifiedData(string stringifiedData, out ClipboardCommandType commandType, out bool equalOriginDatabase, out Type contentDataType)
        {
            commandType = ClipboardCommandType.Unknown;
            equalOriginDatabase = false;
            contentDataType = null;
            if (string.IsNullOrWhiteSpace(stringifiedData))
            {
                log.Debug(nameof(GetTypeOfStringifiedData) + ": stringifiedData is empty");
                return null;
            }

            string[] splitResult = SplitStringifiedData(stringifiedData);
            if (splitResult != null && splitResult.Length > 4)
            {
                commandType = ClipboardCommandTypeFromString(splitResult[0]);
                string datatypeString = splitResult[1];
                string contentDatatypeString = splitResult[2];
                // Same EndsWith comparison as in IsPasteCmdAllowedAsync, because the stored value
                // carries the "OriginDatabase=" prefix.
                if (splitResult[4].EndsWith(userDbConnection.ReadonlyColibriDbConnection.DisplayName))
                {
                    equalOriginDatabase = true;
                }
                contentDataType = GetTypeByName(contentDatatypeString);

                return GetTypeByName(datatypeString);
            }

            return null;
        }

        /// <summary>
        /// Builds the map on first read. Every lookup goes through this property, so the field is
        /// never read before it is filled.
        /// </summary>
        private Dictionary<string, Type> TypeNameToTypeDict
        {
            get
            {
                if (typeNameToTypeDict == null)
                {
                    CreateTypeNameToTypeDict();
                }

                return typeNameToTypeDict;
            }
        }

        /// <summary>
        /// The FolderWrapper entry is added directly first. Each folder type's content-type name
        /// then maps to its entity type, and several folder types may map to the same entity type,
        /// as Standard, StandardTemplate and Catalog do.
        /// </summary>
        private void CreateTypeNameToTypeDict()
        {
            typeNameToTypeDict = new Dictionary<string, Type>();
            typeNameToTypeDict.Add(typeof(Selratia.Domain.DbEntities.FolderAggregate.FolderWrapper).Name, typeof(Selratia.Domain.DbEntities.FolderAggregate.FolderWrapper));

            AddTypeNameToTypeDict(FolderType.Standard.ContentType.Name, typeof(Selratia.Domain.DbEntities.SampleAggregate.Standard));
            AddTypeNameToTypeDict(FolderType.QcJobFolder.ContentType.Name, typeof(Selratia.Domain.DbEntities.JobAggregate.JobBase));
            AddTypeNameToTypeDict(FolderType.StandardTemplate.ContentType.Name, typeof(Selratia.Domain.DbEntities.SampleAggregate.Standard));
            AddTypeNameToTypeDict(FolderType.ReportTemplate.ContentType.Name, typeof(Selratia.Domain.DbEntities.Reporting.ReportSettings));
            AddTypeNameToTypeDict(FolderType.ColorQuality.ContentType.Name, typeof(Selratia.Domain.DbEntities.ColorQualityAggregate.ColorQuality));
            AddTypeNameToTypeDict(FolderType.ColorQualityTemplate.ContentType.Name, typeof(Selratia.Domain.DbEntities.ColorQualityAggregate.ColorQuality));
            AddTypeNameToTypeDict(FolderType.Result.ContentType.Name, typeof(Selratia.Domain.DbEntities.JobAggregate.Recipe));
            AddTypeNameToTypeDict(FolderType.Template.ContentType.Name, typeof(Selratia.Domain.DbEntities.JobAggregate.Recipe));
            AddTypeNameToTypeDict(FolderType.QcTemplateFolder.ContentType.Name, typeof(Selratia.Domain.DbEntities.JobAggregate.JobBase));
            AddTypeNameToTypeDict(FolderType.Catalog.ContentType.Name, typeof(Selratia.Domain.DbEntities.SampleAggregate.Standard));
            AddTypeNameToTypeDict(FolderType.ColorantSet.ContentType.Name, typeof(Selratia.Domain.DbEntities.ColorantSetAggregate.ColorantSet));
            AddTypeNameToTypeDict(FolderType.Backing.ContentType.Name, typeof(Selratia.Domain.DbEntities.SampleAggregate.Substrate));
            AddTypeNameToTypeDict(FolderType.CalibrationBacking.ContentType.Name, typeof(Selratia.Domain.DbEntities.SampleAggregate.Substrate));
            AddTypeNameToTypeDict(FolderType.ProductTemplate.ContentType.Name, typeof(Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate));
            AddTypeNameToTypeDict(FolderType.Brand.ContentType.Name, typeof(Selratia.Domain.DbEntities.BrandAggregate.Brand));
            AddTypeNameToTypeDict(FolderType.Can.ContentType.Name, typeof(Selratia.Domain.DbEntities.TintingAggregate.CanData));
            AddTypeNameToTypeDict(FolderType.ColorQualityReportTemplate.ContentType.Name, typeof(Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate));

            // Registered under its class name because it has no folder type.
            AddTypeNameToTypeDict(nameof(Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiListDataTransferContainerModel), typeof(Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiListDataTransferContainerModel));            
        }

        /// <summary>
        /// A blank key falls back to the type's own name. Registering the same key with the same
        /// type again does nothing. Registering the same key with a different type throws, and that
        /// exception comes out of the first lookup that builds the map.
        /// </summary>
        private void AddTypeNameToTypeDict(string key, Type type)
        {
            if (string.IsNullOrEmpty(key))
            {
                AddTypeNameToTypeDict(type.Name, type);
                return;
            }

            if (typeNameToTypeDict.ContainsKey(key) && typeNameToTypeDict[key] == type)
                return;

            if (!typeNameToTypeDict.ContainsKey(key))
            {
                typeNameToTypeDict.Add(key, type);
            }
            else
            {
                throw new ArgumentException(@"Check CustomPropertiesType of Foldertype");
            }
        }

        /// <summary>
        /// Uses the folder type's content-type name when it is set, otherwise dataType's name;
        /// folderType must not be null.
        /// </summary>
        public Type GetTypeByName(FolderType folderType, Type dataType)
        {
            string key = string.IsNullOrWhiteSpace(folderType.ContentType.Name) ? dataType.Name : folderType.ContentType.Name;
            return GetTypeByName(key);
        }

        /// <summary>
        /// QC job and QC template folders, and the wrapper and block list types, have no pasteable
        /// content type. They log an error and return null; every other folder type returns its
        /// ContentType unchanged.
        /// </summary>
        public Type GetContentTypeByFolderType(FolderType folderType)
        {
            switch (folderType.Enum)
            {
                case FolderType.FolderTypeEnum.QcJobFolderId:
                case FolderType.FolderTypeEnum.QcTemplateFolderId:
                    log.ErrorFormat("'{0}' is not for folders, but for QcJobs.", folderType.DisplayName);
                    return null;
                case FolderType.FolderTypeEnum.FolderWrapperForBlock:
                case FolderType.FolderTypeEnum.BlockList:
                case FolderType.FolderTypeEnum.BlockTemplateList:
                case FolderType.FolderTypeEnum.FolderWrapper:
                case FolderType.FolderTypeEnum.VqRangeVisualEvaluationReportTemplate:
                    log.ErrorFormat("'{0}' cannot be copy-pasted.", folderType.DisplayName);
                    return null;
                default:
                    return folderType.ContentType;
            }
        }

        /// <summary>
        /// Blank names and names not in the map both return null, never throw, so callers must
        /// handle a null type.
        /// </summary>
        private Type GetTypeByName(string dataTypeName)
        {
            if (string.IsNullOrWhiteSpace(dataTypeName))
            {
                return null;
            }
            if (!TypeNameToTypeDict.TryGetValue(dataTypeName, out var result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Returns (success, message, clearClipboard). The third item is true only after a
        /// successful Cut or export, so a Copy can be pasted again.
        /// </summary>
        public async System.Threading.Tasks.Task<Tuple<bool, string, bool>> PasteStringifiedElementAsync(
            Guid folderOid,
            ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements,
            string stringifiedElement,
            FolderType folderType,
            Type type,
            Type contentType,
            IProgress<ProgressInformation> progress,
            System.Threading.CancellationToken cancellationToken)
        {
            bool clearClipboard = false;
            try
            {
                // Validation runs first so that an unreadable string or a disallowed target never
                // reaches the paste handlers.
                var result = await IsPasteCmdAllowedAsync(stringifiedElement, folderType, type, contentType, cancellationToken).ConfigureAwait(false);
                if (!result.Item1)
                {
                    log.Debug("Paste not allowed.");
                    return new Tuple<bool, string, bool>(false, result.Item2, false);
                }

                // The string is parsed a second time; the check above only reports success or
                // failure, not the entry.
                var clipboardEntry = ClipboardEntryFromString<ModelBase>(stringifiedElement);

                switch (clipboardEntry.ClipboardCommandType)
                {
                    case ClipboardCommandType.Copy:
                        // Each command gets a fresh handler from the object factory, which
                        // receives the parsed entry with its Oids and the target folder.
                        var copyResult = await objectFactory.Create<CopyPaste>().CopyPasteAsync(folderOid, clipboardEntry, type, contentType, null, cancellationToken).ConfigureAwait(false);
                        if (!copyResult.Item1)
                        {
                            return new Tuple<bool, string, bool>(false, copyResult.Item2, false);
                        }
                        return new Tuple<bool, string, bool>(true, copyResult.Item2, false);

                    case ClipboardCommandType.Cut:
                        // Set before the awaited call, so if the handler throws, the catch block
                        // still reports that the clipboard should be cleared.
                        clearClipboard = true;
                        var cutResult = await objectFactory.Create<CutPaste>().CutPasteAsync(folderOid, clipboardEntry, type, contentType, null, cancellationToken).ConfigureAwait(false);
                        if (!cutResult.Item1)
                        {
                            return new Tuple<bool, string, bool>(false, cutResult.Item2, false);
                        }
                        return new Tuple<bool, string, bool>(true, cutResult.Item2, true); 

                    case ClipboardCommandType.ExportToClipboard:
                        clearClipboard = true;
                        // Only this path passes the replace-or-clone option and the progress
                        // reporter on to its handler.
                        var exportToClipboardResult = await objectFactory.Create<ExportToClipboardPaste>().ExportToClipboardPasteAsync(folderOid, showReplaceCloneQuestionForExistingElements, clipboardEntry, type, contentType, progress, cancellationToken).ConfigureAwait(false);
                        if (!exportToClipboardResult.Item1)
                        {
                            return new Tuple<bool, string, bool>(false, exportToClipboardResult.Item2, false);
                        }
                        return new Tuple<bool, string, bool>(true, exportToClipboardResult.Item2, true); 

                    // IsPasteCmdAllowedAsync lets Unknown entries through, so this case is where
                    // they are finally rejected.
                    case ClipboardCommandType.Unknown:
                        return new Tuple<bool, string, bool>(false, $"{nameof(clipboardEntry)}.{nameof(clipboardEntry.ClipboardCommandType)} is {nameof(ClipboardCommandType)}.{nameof(ClipboardCommandType.Unknown)}: unsupported case", false);

                    default:
                        return new Tuple<bool, string, bool>(false, $"unsupported {nameof(clipboardEntry)}.{nameof(clipboardEntry.ClipboardCommandType)} {clipboardEntry.ClipboardCommandType} ", false);
                }
            }
            catch (Exception ex)
            {
                log.Error(nameof(PasteStringifiedElementAsync), ex);
                // Exceptions are logged and returned as a failure, with the clipboard flag as it
                // stood when the exception happened.
                return new Tuple<bool, string, bool>(false, ex.Message, clearClipboard);
            }
        }
        
    }
}
