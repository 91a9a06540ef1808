/*
 * Owns the shared values by id, each kept in a container whose change events are forwarded to
 * every registered controller's RamphastosSyncClient. Creating, disposing and changing a value all
 * end in UpdateSharedObject calls, where null means the id is gone. Every lookup returns a new
 * RamphastosSharedObject handle that only points back here. The dictionary is written only during
 * session serialization, and its handlers are reattached after it is read back.
 */
using System;
using System.Collections.Generic;
using ObriLin.Core.Serialization;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel;
using ObriLin.Core.Notification;
using ObriLin.Core.Logging;
using ObriLin.Core.Sync;

namespace ObriLin.Core.SharedObject
{
	/// <summary>
	/// Storage for shared objects. Can be used to register shared objects.
	/// </summary>
	public class RamphastosSharedObjectStorage : IDisposable
	{
		/// <summary>
		/// Internal and without JsonProperty, so it is not serialized and starts empty after
		/// deserialization.
		/// </summary>
		internal List<IRamphastosController> Controllers { get; set; }

		/// <summary>
		/// Creates a new storage for shared objects.
		/// </summary>
		public RamphastosSharedObjectStorage()
		{
			Controllers = new List<IRamphastosController>();
		}

		/// <summary>
		/// Creates a new shared object entry. Shared objects allow to share values between view-models. They require to be stored in the storage.
		/// </summary>
		/// <param name="id">The id which is used for this storage.</param>
		/// <param name="value">The value which should be shared.</param>
		/// <returns>A shared object reference.</returns>
		public RamphastosSharedObject CreateSharedObject(string id, object value)
		{
			// A duplicate id keeps the existing container and its subscriptions and only replaces
			// the value; no separate UpdateSharedObject call is made here.
			if (sharedObjects.ContainsKey(id))
			{
				Logger.Warn("SharedObject with id " + id + " was already added to the storage, update the value instead.");
				sharedObjects[id].Value = value;
				return new RamphastosSharedObject(id, this);
			}
			RamphastosSharedObjectContainer container = new RamphastosSharedObjectContainer(id, value);
			// These subscriptions route every later value change to SharedObjectChanged, which
			// pushes the container to all controllers.
			container.PropertyChanged += SharedObjectChanged;
			container.ChildPropertyChanged += SharedObjectChildPropertyChanged;
			sharedObjects.Add(container.Id, container);
			foreach (IRamphastosController controller in Controllers)
			{
				controller.GetSyncClient<RamphastosSyncClient>().UpdateSharedObject(container.Id, container);
			}
			return new RamphastosSharedObject(container.Id, this);
		}

		/// <summary>
		/// Contains true if id is already part of the storage.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool ContainsId(string id)
		{
			return sharedObjects.ContainsKey(id);
		}

		/// <summary>
		/// Returns a reference to an existing shared object by using an id.
		/// </summary>
		/// <exception cref="KeyNotFoundException">Throws an exception if id is not found.</exception>
		/// <param name="id">The id which ws used when ramphastos shared object was created before.</param>
		/// <returns>Returns a reference to a shared object.</returns>
		public RamphastosSharedObject GetSharedObject(string id)
		{
			if (!ContainsId(id))
			{
				// Thrown without a message; TryGetSharedObject is the variant that does not throw.
				throw new KeyNotFoundException();
			}
			return new RamphastosSharedObject(id, this);
		}

		/// <summary>
		/// Try to get a reference to an shared object by using an id.
		/// </summary>
		/// <param name="id">The id which was used for the creation before.</param>
		/// <param name="sharedObject">A reference to the shared object if it was found. Otherwise null.</param>
		/// <returns>Returns true if reference was returned.</returns>
		public bool TryGetSharedObject(String id, out RamphastosSharedObject sharedObject)
		{
			RamphastosSharedObjectContainer container;
			if (!sharedObjects.TryGetValue(id, out container))
			{
				sharedObject = null;
				return false;
			}
			else
			{
				sharedObject = new RamphastosSharedObject(id, this);
				return true;
			}
		}

		/// <summary>
		/// Disposes all stored shared objects. Be careful, references of shared objects are still possible, but trying to set/get the value will result in an exception.
		/// </summary>
		public void Dispose()
		{
			// Before the dictionary is emptied, every controller is told that every id is gone
			// through an update with null. Existing handles remain, but reading their Value then
			// throws.
			foreach(IRamphastosController controller in Controllers)
			{
				RamphastosSyncClient syncClient = controller.GetSyncClient<RamphastosSyncClient>();
				foreach (KeyValuePair<String, RamphastosSharedObjectContainer> sharedObjectPair in sharedObjects)
				{
					syncClient.UpdateSharedObject(sharedObjectPair.Key, null);
					sharedObjectPair.Value.PropertyChanged -= SharedObjectChanged;
					sharedObjectPair.Value.ChildPropertyChanged -= SharedObjectChildPropertyChanged;
				}

			}
			sharedObjects.Clear();
		}

		/// <summary>
		/// Disposes the given shared object. Be careful, references of shared objects are still possible, but trying to set/get the value will result in an exception.
		/// </summary>
		public void DisposeSharedObject(string id)
		{
			// An unknown id is ignored.
			if (sharedObjects.ContainsKey(id))
			{
				foreach (IRamphastosController controller in Controllers)
				{
					controller.GetSyncClient<RamphastosSyncClient>().UpdateSharedObject(id, null);
				}
				sharedObjects[id].PropertyChanged -= SharedObjectChanged;
				sharedObjects[id].ChildPropertyChanged -= SharedObjectChildPropertyChanged;
				sharedObjects.Remove(id);
			}
		}

		/// <summary>
		/// Returns null for an unknown id. The handle's event accessors check for this, but its
		/// Value getter does not.
		/// </summary>
		internal RamphastosSharedObjectContainer GetValue(String id)
		{
			RamphastosSharedObjectContainer content;
			if (!sharedObjects.TryGetValue(id, out content))
			{
				return null;
			}
			return content;
		}

		internal void SetValue(String id, object value)
		{
			RamphastosSharedObjectContainer content;
			if (sharedObjects.TryGetValue(id, out content))
			{
				content.Value = value;
			}
		}

		/// <summary>
		/// The whole container is pushed on every change, and senders other than a container are
		/// ignored.
		/// </summary>
		private void SharedObjectChanged(object sender, PropertyChangedEventArgs args)
		{
			RamphastosSharedObjectContainer container = sender as RamphastosSharedObjectContainer;
			if (container == null)
			{
				return;
			}
			foreach (IRamphastosController controller in Controllers)
			{
				controller.GetSyncClient<RamphastosSyncClient>().UpdateSharedObject(container.Id, container);
			}
		}

		private void SharedObjectChildPropertyChanged(AdvancedPropertyChangedEventArgs args)
		{
			// The bubbling object is used as the sender, so a child change is forwarded only when
			// it comes from a container.
			SharedObjectChanged(args.Bubbler, args);
		}

		/// <summary>
		/// Written only in session mode; the contract resolver leaves it out of client output.
		/// </summary>
		[JsonProperty]
		[RamphastosSerializeSessionOnly]
		private readonly Dictionary<String, RamphastosSharedObjectContainer> sharedObjects = new Dictionary<string, RamphastosSharedObjectContainer>();

		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosSharedObjectStorage>();

		/// <summary>
		/// Runs after Json.NET has filled the dictionary and reattaches the handlers that
		/// serialization does not keep. Without it, restored values would change without reaching
		/// any controller.
		/// </summary>
		[OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
			foreach (KeyValuePair<string, RamphastosSharedObjectContainer> sharedObject in sharedObjects)
			{
				sharedObject.Value.PropertyChanged += SharedObjectChanged;
				sharedObject.Value.ChildPropertyChanged += SharedObjectChildPropertyChanged;
			}
		}
	}
}
