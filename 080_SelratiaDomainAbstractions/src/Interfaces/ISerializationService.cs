/*
 * Converts objects to strings or streams and back. Either explicit SerializerSettings or one of
 * the predefined SerializationContext instances drives the conversion. ModelBase uses the string
 * overloads with ClipboardExport for its copies. Only the context form writes to an output stream
 * or deserializes by runtime Type.
 */
using System.IO;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Constants;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface ISerializationService {
    string Serialize<T>(T obj, SerializerSettingsEnumerations.SerializerSettings serializerSettings);
    string Serialize<T>(T obj, SerializationContext serializationContext);
    void Serialize<T>(T obj, Stream outputStream, SerializationContext serializationContext);
    T Deserialize<T>(string serializedString, SerializerSettingsEnumerations.SerializerSettings serializerSettings);
    T Deserialize<T>(Stream serializedObject, SerializerSettingsEnumerations.SerializerSettings serializerSettings);
    T Deserialize<T>(string serializedString, SerializationContext serializationContext);
    T Deserialize<T>(Stream serializedObject, SerializationContext serializationContext);
    object Deserialize(System.Type type, string serializedString, SerializationContext serializationContext);
}
