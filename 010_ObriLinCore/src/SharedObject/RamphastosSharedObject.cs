/*
 * A lightweight handle that holds only an id and its storage; Value and both events go through the
 * storage's container for that id. Many handles can exist for one id, and they all see the same
 * value. The id and the fixed type marker are always written to JSON, but the storage reference is
 * written only in session mode.
 */
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;
using System.ComponentModel;

namespace ObriLin.Core.SharedObject
{
	/// <summary>
	/// A shared object is a virtual class which is not really containing the value. It carries a reference to a value.
	/// </summary>
	public sealed class RamphastosSharedObject : IRamphastosType
	{
		[JsonProperty]
		[RamphastosSerializeSessionOnly]
		private RamphastosSharedObjectStorage SharedObjectStorage { get; set; }

		[JsonProperty]
		public string RamphastosType
		{
			get { return "RamphastosSharedObject"; }
		}

		[JsonProperty]
		public string Id { get; private set; }

		[JsonIgnore]
		public object Value
		{
			get
			{
				// GetValue returns null for an id no longer in the storage, so reading Value after
				// the object was disposed throws a NullReferenceException.
				return SharedObjectStorage.GetValue(Id).Value;
			}
			set
			{
				// For an unknown id, the write is silently dropped.
				SharedObjectStorage.SetValue(Id, value);
			}
		}

		public event PropertyChangedEventHandler SharedObjectChanged
		{
			// Handlers attach to the shared container, not to this handle. If the id is missing at
			// that moment, the handler is dropped without error.
			add
			{
				RamphastosSharedObjectContainer sharedObjectContainer = SharedObjectStorage.GetValue(Id);
				if (
					sharedObjectContainer != null
				)
				{
					sharedObjectContainer.PropertyChanged += value;
				}
			}
			remove
			{
				RamphastosSharedObjectContainer sharedObjectContainer = SharedObjectStorage.GetValue(Id);
				if (
					sharedObjectContainer != null
				)
				{
					sharedObjectContainer.PropertyChanged -= value;
				}
			}
		}

		public event ChildPropertyChangedEventHandler SharedObjectChildPropertyChanged
		{
			add
			{
				RamphastosSharedObjectContainer sharedObjectContainer = SharedObjectStorage.GetValue(Id);
				if (
					sharedObjectContainer != null
				)
				{
					sharedObjectContainer.ChildPropertyChanged += value;
				}
			}
			remove
			{
				RamphastosSharedObjectContainer sharedObjectContainer = SharedObjectStorage.GetValue(Id);
				if (
					sharedObjectContainer != null
				)
				{
					sharedObjectContainer.ChildPropertyChanged -= value;
				}
			}
		}

		internal RamphastosSharedObject(string id, RamphastosSharedObjectStorage storage)
		{
			Id = id;
			SharedObjectStorage = storage;
		}

		[JsonConstructor]
		private RamphastosSharedObject()
		{

		}
	}
}
