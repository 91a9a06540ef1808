/*
 * Implements ISerializationService over Newtonsoft.Json. It chooses serializer settings either by
 * SerializationContext or from a SerializerSettings description. Each context has its own lazily
 * built, cached JsonSerializerSettings with a ColibriContractResolver for that context, and
 * GetSerializerSettings picks one by the context identifier. Overloads without a context use the
 * BlobDeblob settings. SerializerSettings overloads build fresh settings, falling back to the
 * BlobDeblob values for any option left null. Only FileExport output is indented.
 */
using System;
using System.IO;
using System.Text;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Interfaces;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Selratia.Services.Serialization;

public class NewtonsoftJsonSerialization : ISerializationService
{
    // JsonSerializerSettings should be cached whenever possible for performance
    private static readonly System.Lazy<JsonSerializerSettings> ColibriBlobDeblobSettings = new(JsonSerializerBlobDeblobSettings);
    /// <summary>
    /// Lazy defaults to thread-safe creation, so each settings object and its resolver is built
    /// once and then shared by every call using that context.
    /// </summary>
    private static readonly System.Lazy<JsonSerializerSettings> ColibriBlobDeblobEntitySettings = new(JsonSerializerBlobDeblobEntitySettings);
    private static readonly System.Lazy<JsonSerializerSettings> ColibriWebApiSettings = new(JsonSerializerWebApiSettings);
    private static readonly System.Lazy<JsonSerializerSettings> ColibriClipboardExportSettings = new(JsonSerializerClipboardExportSettings);
    private static readonly System.Lazy<JsonSerializerSettings> ColibriServiceBusSettings = new(JsonSerializerServiceBusSettings);
    private static readonly System.Lazy<JsonSerializerSettings> ColibriFileExportSettings = new(JsonSerializerFileExportSettings);
    /// <summary>
    /// Depth limit for every context except WebApi; JSON nested deeper than this fails when read.
    /// </summary>
    private const int JsonSerializerSettingsMaxDepth = 256;
    private const int JsonWebApiMaxDepth = 1000; // Allowing for extra deep nesting for web api arguments only

    /// <summary>
    /// The pattern shared by all contexts except FileExport. Default-valued members are omitted on
    /// write and filled from their defaults on read. $type is written only where the runtime type
    /// differs from the declared type. Objects get $id/$ref, so a repeated reference is written
    /// once. A reference loop is skipped rather than raising an error. BlobDeblob also tolerates
    /// unknown JSON members.
    /// </summary>
    public static JsonSerializerSettings JsonSerializerBlobDeblobSettings()
    {
        var jsonSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new ColibriContractResolver(SerializationContext.BlobDeblob),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            MaxDepth = JsonSerializerSettingsMaxDepth
        };
        return jsonSettings;
    }
    /// <summary>
    /// Same as the BlobDeblob settings except for the resolver context, which also drops reverse
    /// navigation properties.
    /// </summary>
    public static JsonSerializerSettings JsonSerializerBlobDeblobEntitySettings()
    {
        var jsonSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new ColibriContractResolver(SerializationContext.BlobDeblobEntity),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            MaxDepth = JsonSerializerSettingsMaxDepth
        };
        return jsonSettings;
    }

    /// <summary>
    /// Unlike the other contexts, unknown JSON members are an error and nesting may reach 1000
    /// levels. The Error handler only logs; it does not mark the error handled, so Newtonsoft still
    /// throws afterwards.
    /// </summary>
    public static JsonSerializerSettings JsonSerializerWebApiSettings()
    {
        var jsonSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new ColibriContractResolver(SerializationContext.WebApi),
            MissingMemberHandling = MissingMemberHandling.Error,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            Error = (_, args) =>
            {
                LogManager.GetLogger(typeof(NewtonsoftJsonSerialization)).Error(args.ToString());
            },
            MaxDepth = JsonWebApiMaxDepth
        };
        return jsonSettings;
    }

    /// <summary>
    /// Differs from BlobDeblob only in its resolver context and in rejecting unknown JSON members.
    /// </summary>
    public static JsonSerializerSettings JsonSerializerClipboardExportSettings()
    {
        var jsonSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new ColibriContractResolver(SerializationContext.ClipboardExport),
            MissingMemberHandling = MissingMemberHandling.Error,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            MaxDepth = JsonSerializerSettingsMaxDepth
        };
        return jsonSettings;
    }

    /// <summary>
    /// Same shape as the clipboard export settings, with the ServiceBus resolver context.
    /// </summary>
    public static JsonSerializerSettings JsonSerializerServiceBusSettings()
    {
        var jsonSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new ColibriContractResolver(SerializationContext.ServiceBus),
            MissingMemberHandling = MissingMemberHandling.Error,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            MaxDepth = JsonSerializerSettingsMaxDepth
        };
        return jsonSettings;
    }

    /// <summary>
    /// File export writes $type on every object and uses no $id/$ref, so a repeated object is
    /// written out in full each time. Unknown members are ignored when the file is read back.
    /// </summary>
    public static JsonSerializerSettings JsonSerializerFileExportSettings()
    {
        var jsonSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            TypeNameHandling = TypeNameHandling.Objects,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new ColibriContractResolver(SerializationContext.FileExport),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            PreserveReferencesHandling = PreserveReferencesHandling.None,
            MaxDepth = JsonSerializerSettingsMaxDepth
        };
        return jsonSettings;
    }
    /// <summary>
    /// Passing typeof(T) makes T the declared root type, so a root object whose runtime type
    /// differs from T gets a $type under the Auto handling.
    /// </summary>
    public string Serialize<T>(T obj)
    {
        string result = JsonConvert.SerializeObject(
            obj,
            typeof(T),
            Formatting.None,
            ColibriBlobDeblobSettings.Value);

        return result;
    }

    /// <summary>
    /// Builds a new settings object on every call instead of using a cached one.
    /// </summary>
    public string Serialize<T>(T obj, SerializerSettingsEnumerations.SerializerSettings serializerSettings)
    {
        string result = JsonConvert.SerializeObject(
            obj,
            typeof(T),
            Formatting.None,
            JsonSettingsFromColibriSettings(serializerSettings));

        return result;
    }

    /// <summary>
    /// Formatting comes from the context, so FileExport output is indented and all other contexts
    /// are compact.
    /// </summary>
    public string Serialize<T>(T obj, SerializationContext serializationContext)
    {
        var serSettings = GetSerializerSettings(serializationContext);
        var formatting = GetFormatting(serializationContext);

        string result = JsonConvert.SerializeObject(
            obj,
            typeof(T),
            formatting,
            serSettings);

        return result;
    }

    public void Serialize<T>(T obj, Stream outputStream, SerializationContext serializationContext)
    {
        var serSettings = GetSerializerSettings(serializationContext);
        var formatting = GetFormatting(serializationContext);

        // UTF-8 writer with a 1024-char buffer that leaves outputStream open, so the caller keeps
        // ownership of the stream after this returns.
        using (var writer = new StreamWriter(outputStream, Encoding.UTF8, 1024, true))
        {
            using var jsonWriter = new JsonTextWriter(writer);

            var serializer = JsonSerializer.Create(serSettings);
            // Set on this serializer instance rather than on the cached settings, so the shared
            // settings object is not changed.
            serializer.Formatting = formatting;
            serializer.Serialize(jsonWriter, obj, typeof(T));
            // Pushes the buffered JSON to the stream before the writers are disposed.
            jsonWriter.Flush();
        }
    }

    /// <summary>
    /// Counterpart of the single-argument Serialize, reading with the cached BlobDeblob settings.
    /// </summary>
    public T Deserialize<T>(string serializedString)
    {
        T result = JsonConvert.DeserializeObject<T>(serializedString,
            ColibriBlobDeblobSettings.Value);
        return result;
    }

    public T Deserialize<T>(string serializedString, SerializerSettingsEnumerations.SerializerSettings serializerSettings)
    {
        T result = JsonConvert.DeserializeObject<T>(serializedString,
            JsonSettingsFromColibriSettings(serializerSettings));
        return result;
    }

    /// <summary>
    /// Goes through the private stream helper, which closes serializedObject when done.
    /// </summary>
    public T Deserialize<T>(Stream serializedObject, SerializerSettingsEnumerations.SerializerSettings serializerSettings)
    {
        return Deserialize<T>(serializedObject, JsonSettingsFromColibriSettings(serializerSettings));
    }

    public object Deserialize(Type type, string serializedString, SerializerSettingsEnumerations.SerializerSettings serializerSettings)
    {
        object result = JsonConvert.DeserializeObject(serializedString, type,
            JsonSettingsFromColibriSettings(serializerSettings));
        return result;
    }

    /// <summary>
    /// Casts the object result to T; a null result stays null for reference types.
    /// </summary>
    public T Deserialize<T>(string serializedString, SerializationContext serializationContext)
    {
        return (T)Deserialize(typeof(T), serializedString, serializationContext);
    }

    /// <summary>
    /// A DeserializationContext is created for the duration of the read and disposed once the
    /// result is returned.
    /// </summary>
    public T Deserialize<T>(Stream serializedObject, SerializationContext serializationContext)
    {
        using (var deserializationContext = new DeserializationContext())
        {
            var jsonSerializerSettings = GetSerializerSettings(serializationContext);
            return Deserialize<T>(serializedObject, jsonSerializerSettings);
        }
    }

    public object Deserialize(Type type, string serializedString, SerializationContext serializationContext)
    {
        using (var deserializationContext = new DeserializationContext())
        {
            var jsonSerializerSettings = GetSerializerSettings(serializationContext);
            object result = JsonConvert.DeserializeObject(serializedString, type, jsonSerializerSettings);
            return result;
        }
    }

    /// <summary>
    /// Copies four options and the resolver from the description. Each option falls back to the
    /// cached BlobDeblob value when it is null. PreserveReferencesHandling, MaxDepth and all other
    /// options keep the JsonSerializerSettings defaults. The enum casts are by numeric value, so
    /// the Selratia enums must line up with Newtonsoft's. For example, if only
    /// SelratiaTypeNameHandling is set, TypeNameHandling is the only copied option that differs
    /// from BlobDeblob.
    /// </summary>
    private JsonSerializerSettings JsonSettingsFromColibriSettings(
        SerializerSettingsEnumerations.SerializerSettings colibriSettings)
    {
        // The Newtonsoft resolver type gives a plain DefaultContractResolver. The camel-case type
        // gives one that leaves dictionary keys as written. Any other value reuses the shared
        // BlobDeblob ColibriContractResolver.
        var jsonSettings = new JsonSerializerSettings
        {
            DefaultValueHandling = colibriSettings.DefaultValueHandling != null ? 
                (DefaultValueHandling) colibriSettings.DefaultValueHandling.Value : 
                ColibriBlobDeblobSettings.Value.DefaultValueHandling,
            
            TypeNameHandling = colibriSettings.SelratiaTypeNameHandling != null ? 
                (TypeNameHandling) colibriSettings.SelratiaTypeNameHandling.Value : 
                ColibriBlobDeblobSettings.Value.TypeNameHandling,
            
            ReferenceLoopHandling = colibriSettings.SelratiaReferenceLoopHandling != null ? 
                (ReferenceLoopHandling) colibriSettings.SelratiaReferenceLoopHandling.Value : 
                ColibriBlobDeblobSettings.Value.ReferenceLoopHandling,
            
            MissingMemberHandling = colibriSettings.SelratiaMissingMemberHandling != null ? 
                (MissingMemberHandling) colibriSettings.SelratiaMissingMemberHandling.Value : 
                ColibriBlobDeblobSettings.Value.MissingMemberHandling,
            
            ContractResolver = colibriSettings.ContractResolverType switch
            {
                var r when r == SerializerSettingsEnumerations.SelratiaSerializationContractResolverType.Newtonsoft => 
                    new DefaultContractResolver(),
                
                var r when r == SerializerSettingsEnumerations.SelratiaSerializationContractResolverType.
                NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver => 
                    new DefaultContractResolver 
                    {   
                        NamingStrategy = new CamelCaseNamingStrategy() 
                        { 
                            ProcessDictionaryKeys = false // preserve camelcase for scenario keys, but not everything else (eg. timeline property)
                        }
                    },

                _ => ColibriBlobDeblobSettings.Value.ContractResolver
            }
        };
        return jsonSettings;
    }

    /// <summary>
    /// Maps the context identifier to its cached settings. FileExport and ClipboardExport share a
    /// resolver handler but get different settings here. An identifier not listed throws.
    /// </summary>
    private static JsonSerializerSettings GetSerializerSettings(SerializationContext serializationContext)
    {
        JsonSerializerSettings serSettings;
        switch (serializationContext.Identifier)
        {
            case SerializationContext.SerializationContextEnum.BlobDeblob:
                serSettings = ColibriBlobDeblobSettings.Value;
                break;
            case SerializationContext.SerializationContextEnum.BlobDeblobEntity:
                serSettings = ColibriBlobDeblobEntitySettings.Value;
                break;
            case SerializationContext.SerializationContextEnum.WebApi:
                serSettings = ColibriWebApiSettings.Value;
                break;
            case SerializationContext.SerializationContextEnum.ClipboardExport:
                serSettings = ColibriClipboardExportSettings.Value;
                break;
            case SerializationContext.SerializationContextEnum.ServiceBus:
                serSettings = ColibriServiceBusSettings.Value;
                break;
            case SerializationContext.SerializationContextEnum.FileExport:
                serSettings = ColibriFileExportSettings.Value;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(
                    "SerializationContext not found: " + serializationContext);
        }

        return serSettings;
    }
    
    private static Formatting GetFormatting(SerializationContext serializationContext)
    {
        var formatting = serializationContext.Identifier == SerializationContext.SerializationContextEnum.FileExport
            ? Formatting.Indented
            : Formatting.None;
        
        return formatting;
    }

    /// <summary>
    /// CreateDefault also applies any global JsonConvert.DefaultSettings before these settings.
    /// Disposing the StreamReader closes serializedObject, so, unlike the stream Serialize, the
    /// caller's stream is closed afterwards.
    /// </summary>
    private static T Deserialize<T>(Stream serializedObject, JsonSerializerSettings jsonSerializerSettings)
    {
        var serializer = JsonSerializer.CreateDefault(jsonSerializerSettings);
        using var streamReader = new StreamReader(serializedObject);
        using var jsonReader = new JsonTextReader(streamReader);

        return serializer.Deserialize<T>(jsonReader);
    }
}
