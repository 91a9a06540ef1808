/*
 * Carries a session id, a node id and a JSON string of sync parameters, and converts the whole
 * object to and from bytes. The collection-change constructor stores its argument as JSON text,
 * and GetCollectionPropertyChangedArguments parses that text back into an object. ToBytes and
 * FromBytes both use the serializer returned by SessionJsonSerializer, so bytes written by one are
 * meant to be read by the other. GetObjectData and the protected constructor write and read the
 * same three named values.
 */
using System.IO;
using System.Runtime.Serialization;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using ObriLin.Core.Sync.JsonDiffPatch;

namespace ObriLin.Web.Session.SessionProviders
{
    public class SessionSyncParameters : ISerializable
    {
        #region ISerializable

        internal string SessionId { get; private set; }

        internal string NodeId { get; private set; }

        internal string SyncParams { get; private set; } //json object with sync params

        internal SessionSyncParameters(string sessionId, string nodeId, string syncParams)
        {
            SessionId = sessionId;
            NodeId = nodeId;
            SyncParams = syncParams;
        }

        internal SessionSyncParameters(string sessionId, string nodeId,
            CollectionPropertyChangedArguments collectionChangedArguments)
        {
            SessionId = sessionId;
            NodeId = nodeId;
            // Stores the arguments as JSON text rather than as an object; a null argument becomes
            // the JSON literal null.
            SyncParams = JsonConvert.SerializeObject(collectionChangedArguments);
        }

        internal CollectionPropertyChangedArguments GetCollectionPropertyChangedArguments()
        {
            // Parses SyncParams again on every call, so each call returns a new object, and
            // changes made to it are not written back into SyncParams.
            return JsonConvert.DeserializeObject<CollectionPropertyChangedArguments>(SyncParams);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("SessionId", SessionId);
            info.AddValue("NodeId", NodeId);
            info.AddValue("SyncParams", SyncParams);
        }

        /// <summary>
        /// The keys read here must match the keys written in GetObjectData, or the values will not
        /// be found.
        /// </summary>
        protected SessionSyncParameters(SerializationInfo info, StreamingContext context)
        {
            SessionId = info.GetString("SessionId");
            NodeId = info.GetString("NodeId");
            SyncParams = info.GetString("SyncParams");
        }

        public byte[] ToBytes()
        {
            using var ms = new MemoryStream();
            // ToArray is called only after this block has disposed the writer, which flushes the
            // buffered text into the stream; MemoryStream.ToArray still works after the stream has
            // been closed.
            using (var sw = new StreamWriter(ms))
            {
                var writer = new JsonTextWriter(sw);
                var ser = Core.Serialization.RamphastosSerializer.SessionJsonSerializer();
                ser.Serialize(writer, this);
                writer.Close();
            }

            return ms.ToArray();
        }

        public static SessionSyncParameters FromBytes(byte[] bytes)
        {
            using var ms = new MemoryStream(bytes);
            using (var sr = new StreamReader(ms))
            {
                var ser = Core.Serialization.RamphastosSerializer.SessionJsonSerializer();
                var reader = new JsonTextReader(sr);
                var result = ser.Deserialize<SessionSyncParameters>(reader);
                reader.Close();

                return result;
            }
        }

        #endregion
    }
}
