/*
 * Produces empty settings records for each SettingsType. A default settings object is created,
 * serialized to a string, optionally compressed, and stored in the record's blob together with its
 * type and owner. The two public overloads feed one private dispatcher, which decides per type
 * whether the record belongs to a user or is keyed by a GUID, and whether compression applies. The
 * user and GUID helpers then meet in a single internal builder that creates the record, serializes
 * the default object and assigns the fields.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.PowerBi;
using Selratia.Domain.Search;

namespace Selratia.Biz.Factories.Settings
{
  public class SettingsFactory : EntityFactoryBase<Domain.DbEntities.Settings.Settings>, ISettingsFactory
  {
    /// <summary>
    /// Set once through the constructor. The group and search settings factories supply two of the
    /// default objects, and the serializer and compressor turn every default object into the blob
    /// string.
    /// </summary>
    private readonly ISerializationService serializationService;
    private readonly IGroupSettingsFactory groupSettingsFactory;
    private readonly ISearchSettingsFactory searchSettingsFactory;
    private readonly IStreamCompressor streamCompressor;

    /// <summary>
    /// Chosen per settings type in the dispatcher; any value other than NoCompression makes the
    /// internal builder compress the serialized blob.
    /// </summary>
    private enum CompressionMode
    {
      StreamCompression,
      NoCompression
    }

    public SettingsFactory(ISerializationService serializationService, 
      IGroupSettingsFactory groupSettingsFactory,
      ISearchSettingsFactory searchSettingsFactory, 
      IStreamCompressor streamCompressor)
    {
      this.serializationService = serializationService;
      this.groupSettingsFactory = groupSettingsFactory;
      this.searchSettingsFactory = searchSettingsFactory;
      this.streamCompressor = streamCompressor;
    }

    /// <summary>
    /// Only a GUID is passed on. For a user-owned type the GUID is dropped and the record gets a
    /// null user name rather than an error.
    /// </summary>
    public Domain.DbEntities.Settings.Settings CreateEmptySettingsHolder(Guid settingsOid, SettingsType settingsType)
    {
      return CreateEmptySettingsHolder(settingsOid, null, settingsType);
    }

    /// <summary>
    /// Only a user id is passed on, so asking for a GUID-keyed type this way leaves the GUID null
    /// and the GUID check throws InvalidOperationException.
    /// </summary>
    public Domain.DbEntities.Settings.Settings CreateEmptySettingsHolder(string userId, SettingsType settingsType)
    {
      return CreateEmptySettingsHolder(null, userId, settingsType);
    }

    /// <summary>
    /// Maps each type to an owner kind, a compression mode and a lambda for its default object; the
    /// lambda is not run here but inside the internal builder. Example: a GUID with PowerBiSettings
    /// goes to the database helper without compression, so the blob is plain serialized text and
    /// UserName stays null; the same type requested with only a user id throws, because the GUID is
    /// null.
    /// </summary>
    private Domain.DbEntities.Settings.Settings CreateEmptySettingsHolder(Guid? oid, string userId, SettingsType settingsType)
    {
      switch (settingsType)
      {
        // User settings
        case SettingsType.GroupSettings:
          // The group settings default is built for the given user, so the captured userId feeds
          // both the blob content and the record's UserName.
          return CreateEmptyUserSettingsHolder(userId, settingsType,
            CompressionMode.NoCompression,
            () => groupSettingsFactory.CreateEmptyGroupSettings(userId)
          );

        case SettingsType.SearchSettings:

          return CreateEmptyUserSettingsHolder(userId, settingsType,
            CompressionMode.StreamCompression,
            () => searchSettingsFactory.CreateSearchSettings()
          );

        case SettingsType.LibraryStateSettings:
          return CreateEmptyUserSettingsHolder(userId, settingsType,
            CompressionMode.StreamCompression,
            () => new LibraryStateSettings()
          );

        // Database settings
        case SettingsType.FileContainerSettings:
          // This type cannot be created by this factory at all; callers get an exception instead
          // of a record.
          throw new InvalidOperationException("FileContainerSettings have to be searched via SettingsKey.FileContainerSettingsOid"); // special case

        case SettingsType.UiSettings:
          return CreateEmptyUserSettingsHolder(userId, settingsType,
            CompressionMode.StreamCompression,
            () => new UiSettings());

        case SettingsType.ThicknessDefinitionEditorSettings:
          return CreateEmptyUserSettingsHolder(userId, settingsType,
            CompressionMode.StreamCompression,
            () => new ThicknessDefinitionEditorSettings()
          );

        case SettingsType.AbsorbencyDefinitionEditorSettings:
          return CreateEmptyUserSettingsHolder(userId, settingsType,
                 CompressionMode.StreamCompression,
                 () => new AbsorbencyDefinitionEditorSettings()
          );

        case SettingsType.AniloxRollerEditorSettings:
          return CreateEmptyUserSettingsHolder(userId, settingsType,
            CompressionMode.StreamCompression,
            () => new AniloxRollerEditorSettings()
          );

        case SettingsType.ColorQualitySettings:
          return
            CreateEmptyUserSettingsHolder(userId, settingsType, CompressionMode.StreamCompression,
              () => new ColorQualitySettings());

        // PowerBi is global -> no user is assigned
        case SettingsType.PowerBiSettings:
          // A global record: ownership comes from the GUID, not a user, so a missing or empty GUID
          // throws.
          return
            CreateEmptyDatabaseSettingsHolder(oid, settingsType, CompressionMode.NoCompression,
              () => new global::Selratia.Domain.PowerBi.PowerBiSettings());

        case SettingsType.WidgetSettings:
          return
            CreateEmptyUserSettingsHolder(userId, settingsType, CompressionMode.StreamCompression,
              () => new WidgetSettings());

        case SettingsType.ProductionAssessmentSettings:
          return
            CreateEmptyDatabaseSettingsHolder(oid, settingsType, CompressionMode.StreamCompression,
              () => new ProductionAssessmentSettings());
        case SettingsType.ProductionRecipeSettings:
          return
            CreateEmptyDatabaseSettingsHolder(oid, settingsType, CompressionMode.StreamCompression,
              () => new ProductionRecipeSettings());
        case SettingsType.ProductionAssessmentUserSettings:
          return
            CreateEmptyUserSettingsHolder(userId, settingsType, CompressionMode.StreamCompression,
              () => new ProductionAssessmentUserSettings());
        case SettingsType.SpectrometerSettings:
          return
            CreateEmptyUserSettingsHolder(userId, settingsType, CompressionMode.NoCompression,
              () => new SpectrometerSettings());
        // OnLoginSettings is the only default here constructed with an argument.
        case SettingsType.OnLoginSettings:
          return
            CreateEmptyDatabaseSettingsHolder(oid, settingsType, CompressionMode.NoCompression,
              () => new OnLoginSettings(true));
        // The default is an empty list rather than a single settings object, so the blob holds a
        // serialized collection.
        case SettingsType.UserCommandShortcutSettings:
          return
            CreateEmptyUserSettingsHolder(userId, settingsType, CompressionMode.StreamCompression,
              () => new System.Collections.Generic.List<Domain.DbEntities.Settings.UserShortcuts.UserCommandShortcutsSettings>());
        case SettingsType.JobMigrationSettings:
          throw new InvalidOperationException("JobMigrationSettings have to be searched via SettingsKey.JobMigrationSettingsOid"); // special case
        case SettingsType.LibraryGlobalSettings:
          return
            CreateEmptyDatabaseSettingsHolder(oid, settingsType, CompressionMode.NoCompression,
              () => new LibraryGlobalSettings());
        case SettingsType.UserImportExportSettings:
          return
            CreateEmptyUserSettingsHolder(userId, settingsType, CompressionMode.NoCompression,
              () => new UserImportExportSettings());
        // Uses its own helper, which makes the same non-empty GUID check as the database helper
        // but reports its own message.
        case SettingsType.GlobalMaintenanceMessageSettings:
          return
            CreateEmptyGlobalMaintenanceMessageSettingsSettingsHolder(oid, settingsType, CompressionMode.NoCompression,
              () => new GlobalMaintenanceMessageSettings());
        default:
          // Any SettingsType value without a case above ends here, so a new type needs its own
          // case before it can be created.
          throw new ArgumentOutOfRangeException(nameof(settingsType), settingsType, "Unknown settings type.");
      }
    }

    private Domain.DbEntities.Settings.Settings CreateEmptyDatabaseSettingsHolder<TSetting>(Guid? oid,
                                                                                            SettingsType settingsType,
                                                                                            CompressionMode compressionMode,
                                                                                            Func<TSetting> createAction)
    {
      // Guid.Empty counts as missing, so both null and an empty GUID are rejected before any
      // object is created or serialized.
      if (!oid.HasValue || oid.Value == Guid.Empty)
        throw new InvalidOperationException("Database settings need a defined GUID.");

      // The user id is forced to null, so GUID-keyed records never carry a user name.
      return CreateEmptySettingsHolderInternal(oid, null, settingsType,
        compressionMode, createAction);
    }


    private Domain.DbEntities.Settings.Settings CreateEmptyGlobalMaintenanceMessageSettingsSettingsHolder<TSetting>(Guid? oid, SettingsType settingsType, CompressionMode compressionMode, Func<TSetting> createAction)
    {
      if (!oid.HasValue || oid.Value == Guid.Empty)
        throw new InvalidOperationException("GlobalMaintenanceMessageSettings need a defined GUID.");

      return CreateEmptySettingsHolderInternal(oid, null, settingsType,
        compressionMode, createAction);
    }

    private Domain.DbEntities.Settings.Settings CreateEmptyUserSettingsHolder<TSetting>(string userId,
      SettingsType settingsType, 
      CompressionMode compressionMode,
      Func<TSetting> createAction)
    {
      // The GUID is forced to null, so the internal builder calls the parameterless Create; the
      // user id itself is not checked for null or empty.
      return CreateEmptySettingsHolderInternal(null, userId, settingsType,
        compressionMode, createAction);
    }

    private Domain.DbEntities.Settings.Settings CreateEmptySettingsHolderInternal<TSetting>(Guid? oid, string userId,
      SettingsType settingsType,
      CompressionMode compressionMode,
      Func<TSetting> createAction)
    {
      var useCompression= compressionMode != CompressionMode.NoCompression;
      // With a GUID, the base factory's Create overload taking that GUID is used; otherwise the
      // parameterless one.
      var item = oid.HasValue
        ? Create(oid.Value)
        : Create();

      // The default object is produced only after the record exists. Its static type is TSetting,
      // but it is passed on as object for serialization.
      var settings = createAction.Invoke();
      var data = useCompression
        ? BlobAndCompress(settings)
        : Blob(settings);

      // Both paths yield a string, so SettingsBlob has the same type either way; the record stores
      // no flag for which path was taken, only its SettingsType.
      item.SettingsBlob = data;
      item.SettingsType = settingsType;
      item.UserName = userId;
      return item;
    }

    private string BlobAndCompress(object obj)
    {
      // The serializer writes into whatever stream the compressor hands to the delegate, and the
      // compressor's returned string becomes the blob.
      return streamCompressor.Compress(delegate(Stream stream)
      {
        serializationService.Serialize(obj, stream, Domain.Abstractions.Constants.SerializationContext.BlobDeblob);
      });
    }
    private string Blob(object obj)
    {
      // Without compression the serializer returns the string directly, using the same BlobDeblob
      // context as the compressed path.
      return serializationService.Serialize(obj, Domain.Abstractions.Constants.SerializationContext.BlobDeblob);
    }
  }
}
