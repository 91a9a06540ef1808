/*
 * Wraps the serialization of a child view-model property so that an exception while writing it
 * does not end the whole serialization; the error is logged and a replacement is written instead.
 * Whether it is used at all is decided by CanWrite, which evaluates the predicate given by the
 * contract resolver. In session mode that predicate is false, and the serializer writes the value
 * itself.
 */
using Newtonsoft.Json;
using ObriLin.Core.Configuration;
using ObriLin.Core.Error;
using ObriLin.Core.Logging;
using System;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Serializes a RamphastosViewModel only if the given client serialization predicate is true.
	/// Otherwise the object will be ignored. Should only be used for children properties of RamphastosViewModel.
	/// </summary>
	public class RamphastosJsonViewModelConverter : JsonConverter
	{
		private readonly Predicate<object> predicateClientSerialization;

		public RamphastosJsonViewModelConverter(Predicate<object> predicateClientSerialization)
		{
			this.predicateClientSerialization = predicateClientSerialization;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			try
			{
				serializer.Serialize(writer, value);
			}
			catch (Exception ex)
			{
				Logger.Error("Exception while trying to serialize view-model", ex);
				// With the fatal-error-screen strategy, the child is replaced by a
				// FatalErrorRootViewModel; otherwise an empty object is written in its place.
				if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowFatalErrorScreen)
				{
					FatalErrorRootViewModel error = new FatalErrorRootViewModel(ex, "Serialization", null);
					serializer.Serialize(writer, error);
				}
				else
				{
					serializer.Serialize(writer, new Object());
				}

			}
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override bool CanConvert(Type objectType)
		{
			throw new NotSupportedException();
		}

		public override bool CanRead
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			// The predicate is called with null and ignores its argument here, so it acts as a
			// fixed on/off switch.
			get { return predicateClientSerialization(null); }
		}

		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosJsonViewModelConverter>();
	}
}
