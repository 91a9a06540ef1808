namespace Selratia.Domain.Abstractions.Constants;
/// <summary>
/// A closed set of contexts built only here, so reference equality is enough to tell them apart.
/// </summary>
public class SerializationContext {
    // Not used for effective dispatching, only to pass through to the service.
    public enum SerializationContextEnum {
        /// <summary>
        /// Client only.
        /// All Blob/Deblob names.
        /// </summary>
        BlobDeblob,
        /// <summary>
        /// Client & Server.
        /// All non-Blob property names.
        /// </summary>
        WebApi,
        /// <summary>
        /// Client only.
        /// All Blob/Deblob names.
        /// </summary>
        ClipboardExport,
        /// <summary>
        /// Client & Server.
        /// All Message Vehicle property names.
        /// </summary>
        ServiceBus,
        /// <summary>
        /// Client only.
        /// 
        /// Special version that introduces property ordering.
        /// Currently only used by ModelAssembler for creating ordering of properties in serialized file for files.
        /// 
        /// Can also be used for documentation purposes.
        /// </summary>
        FileExport,
        /// <summary>
        /// Client only.
        /// All Blob/Deblob names except for Blob/Deblobbed Entity objects.
        /// </summary>
        BlobDeblobEntity
    }

    private SerializationContext(SerializationContextEnum identifier) {
        Identifier = identifier;
    }

    public SerializationContextEnum Identifier { get; }

    /// <summary>
    /// The one instance for each context; the private constructor stops any others being made.
    /// </summary>
    public static readonly SerializationContext BlobDeblob = new(SerializationContextEnum.BlobDeblob);
    public static readonly SerializationContext BlobDeblobEntity = new(SerializationContextEnum.BlobDeblobEntity);
    public static readonly SerializationContext WebApi = new(SerializationContextEnum.WebApi);
    public static readonly SerializationContext ClipboardExport = new(SerializationContextEnum.ClipboardExport);
    public static readonly SerializationContext ServiceBus = new(SerializationContextEnum.ServiceBus);
    public static readonly SerializationContext FileExport = new(SerializationContextEnum.FileExport);
}
