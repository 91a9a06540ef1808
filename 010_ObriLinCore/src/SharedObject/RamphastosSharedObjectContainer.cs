/*
 * Holds the actual shared value under its id. The storage listens to this object's change events
 * and forwards them to the sync clients, and only the id is marked for session output.
 */
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;

namespace ObriLin.Core.SharedObject
{
	internal class RamphastosSharedObjectContainer : AdvancedNotifyingObject
	{
		private object sharedInstance;
		public object Value
		{
			get
			{
				return sharedInstance;
			}
			set
			{
				SetValue(ref sharedInstance, value);
			}
		}

		[JsonProperty]
		[RamphastosSerializeSessionOnly]
		internal string Id { get; private set; }

		public RamphastosSharedObjectContainer(string id, object sharedInstance)
		{
			Id = id;
			Value = sharedInstance;
		}
	}
}
