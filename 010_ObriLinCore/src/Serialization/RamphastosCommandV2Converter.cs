/*
 * Writes whatever value it receives with the calling serializer's normal contract, accepts every
 * type and cannot read. The contract resolver attaches it to command method properties.
 */
using Newtonsoft.Json;
using ObriLin.Core.Commands;
using System;

namespace ObriLin.Core.Serialization
{
	public class RamphastosCommandV2Converter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override bool CanConvert(Type objectType)
		{
			return true;
		}
	}
}
