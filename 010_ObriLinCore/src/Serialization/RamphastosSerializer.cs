/*
 * Turns objects into JSON strings and back through two static Json.NET serializers, one for the
 * client and one for the session. Both are built once when the class is first used and are shared
 * by every call. Both keep object identity with $id/$ref markers and write reference loops as
 * references. Only the session serializer adds $type names, so objects can be rebuilt with their
 * concrete types. Which properties appear is decided by the
 * RamphastosSerializationContractResolver each serializer carries.
 */
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using ObriLin.Core.Session;
using System;
using System.IO;
using System.Linq;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Serializes Ramphastos view-models, commands and actions to json.
	/// </summary>
	public static class RamphastosSerializer
	{
		private static JsonSerializer serializerForClient = ClientJsonSerializer();
		private static JsonSerializer serializerForSession = SessionJsonSerializer();

		/// <summary>
		/// Serializes the view-model for client without inner properties and only ramphastos path.
		/// </summary>
		/// <param name="obj">The object which should be serialized.</param>
		/// <returns>A json string.</returns>
		public static String SerializeForClient(Object obj)
		{
			return Serialize(obj, true);
		}


		/// <summary>
		/// Serializes the view-model for client-session.
		/// </summary>
		/// <param name="obj">The object which should be serialized.</param>
		/// <returns>A json string.</returns>
		public static String SerializeForSession(Object obj)
		{
			return Serialize(obj, false);
		}

		private static String Serialize(Object obj, bool forClient=true)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (StreamWriter sw = new StreamWriter(stream))
				using (JsonWriter writer = new JsonTextWriter(sw))
				{
					if (forClient)
					{
						serializerForClient.Serialize(writer, obj);
					}
					else
					{
						serializerForSession.Serialize(writer, obj);
					}
					// The writer must be flushed before the stream is rewound; otherwise buffered
					// characters would be missing from the string read back.
					sw.Flush();
					stream.Position = 0;
					using (StreamReader sr = new StreamReader(stream))
					{
						return sr.ReadToEnd();
					}
				}
			}
		}

		/// <summary>
		/// Deserializes the json string to an object.
		/// </summary>
		/// <typeparam name="T">The type of the result.</typeparam>
		/// <param name="json">The json data.</param>
		/// <returns>The object, deserialized from json string.</returns>
		public static T DeserializeForClient<T>(String json)
		{
			return Deserialize<T>(json, true);
		}


		/// <summary>
		/// Deserializes the json string to an object.
		/// </summary>
		/// <typeparam name="T">The type of the result.</typeparam>
		/// <param name="json">The json data.</param>
		/// Returns The object, deserialized from json string.
		public static T DeserializeForSession<T>(String json)
		{
			return Deserialize<T>(json, false);
		}

		/// <summary>
		/// The string is written into a memory stream and read back through a JsonTextReader. With
		/// forClient false, the session serializer is used, which reads $type names when they are
		/// present.
		/// </summary>
		public static T Deserialize<T>(String json, bool forClient=true)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (StreamWriter sw = new StreamWriter(stream))
				{
					sw.Write(json);
					sw.Flush();
					stream.Seek(0, SeekOrigin.Begin);
					StreamReader reader = new StreamReader(stream);
					return (forClient ? serializerForClient : serializerForSession).Deserialize<T>(new JsonTextReader(reader));
				}
			}
		}

		public static JsonSerializer SessionJsonSerializer()
		{
			return new JsonSerializer
			{
				TypeNameHandling = TypeNameHandling.Objects,
				PreserveReferencesHandling = PreserveReferencesHandling.Objects,
				ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
				ContractResolver = new RamphastosSerializationContractResolver(doingSessionSerialization: true)
			};
		}

		public static JsonSerializer ClientJsonSerializer()
		{
			return new JsonSerializer
			{
				TypeNameHandling = TypeNameHandling.None,
				PreserveReferencesHandling = PreserveReferencesHandling.Objects,
				ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
				ContractResolver = new RamphastosSerializationContractResolver(doingSessionSerialization: false)
			};
		}

		/// <summary>
		/// Uses the same settings as the client serializer but with a caller-supplied resolver, for
		/// example one with DisablePropertyNameChangeCheck set; that resolver still shares the
		/// static contract caches.
		/// </summary>
		public static JsonSerializer ClientJsonSerializer(RamphastosSerializationContractResolver contractResolver)
		{
			return new JsonSerializer
			{
				TypeNameHandling = TypeNameHandling.None,
				PreserveReferencesHandling = PreserveReferencesHandling.Objects,
				ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
				ContractResolver = contractResolver
			};
		}
	}
}
