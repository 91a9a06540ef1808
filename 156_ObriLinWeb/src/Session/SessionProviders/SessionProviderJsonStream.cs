/*
 * Serializes session containers to and from JSON streams for the file and Redis providers, using
 * the session serializer. Writing goes into a private memory buffer that is copied to the target
 * only after serialization succeeds. Reads and writes in one provider instance share a lock.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Serialization;

namespace ObriLin.Web.Session.SessionProviders
{
	public abstract class SessionProviderJsonStream : BelvanoSessionProvider
	{
		private readonly object lockObject = new object();

		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(SessionProviderJsonStream));

		protected void WriteSessionStream(ISessionContainer container, Stream stream)
		{
			var memoryStream = new MemoryStream();
			
			using (var writer = new StreamWriter(memoryStream))
			lock (lockObject)
			{
				var jsonWriter = new JsonTextWriter(writer);
				var jsonSerializer = RamphastosSerializer.SessionJsonSerializer();
				// The contract resolver is bound to this container's model, and
				// DoingSessionSerialization is true only while Serialize runs; the finally block
				// resets it on failure too.
				jsonSerializer.ContractResolver = new RamphastosSerializationContractResolver(container.ApplicationModel);
				container.ApplicationModel.DoingSessionSerialization = true;
				
				try
				{
					// A failed serialization is logged and rethrown; no partial output is copied.
					jsonSerializer.Serialize(jsonWriter, container);
				}
				catch (Exception e)
				{
					Logger.Error("Error while deserializing application model", e);
					throw;
				}
				finally
				{
					container.ApplicationModel.DoingSessionSerialization = false;
				}

				writer.Flush();
				// Rewinding is needed because CopyTo starts at the current position, which is at
				// the end after writing.
				memoryStream.Seek(0, SeekOrigin.Begin);
				memoryStream.Flush();
				// The target stream is left positioned after the copied data.
				memoryStream.CopyTo(stream);

				jsonWriter.Close();
			}
		}

		protected ISessionContainer ReadSessionStream(Stream stream)
		{
			ISessionContainer result;

			lock (lockObject)
			{
				var reader = new StreamReader(stream);
				var jsonSerializer = RamphastosSerializer.SessionJsonSerializer();

				var textReader = new JsonTextReader(reader);

				try
				{
					// Reading uses the session serializer without the model-bound contract
					// resolver used for writing.
					result = jsonSerializer.Deserialize<ISessionContainer>(textReader);
				}
				catch( Exception e )
				{
					string errorText = "Fatal Error: Deserializing application model from session failed! Error: " + e.Message;
					Logger.Error(errorText, e);
					throw;
				}
				textReader.Close();
				// Closing the readers also closes the input stream, so callers cannot reuse it.
				reader.Close();
				reader.Dispose();
			}

			// A null result, for example from a JSON null document, is logged and turned into an
			// exception.
			if (result == null)
			{
				Logger.Error("Fatal Error: application-model instance was null after deserialization!");
				throw new Exception("Fatal Error: application-model instance was null after deserialization!");
			}
			return result;
		}
	}
}
