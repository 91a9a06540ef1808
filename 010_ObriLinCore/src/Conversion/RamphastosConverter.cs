/*
 * Converts property values to and from strings and upper-cases a first letter. Convert.ChangeType
 * formats and parses with the current culture, so numbers and dates round-trip only under the same
 * culture.
 */
using System;
using System.Linq;

namespace ObriLin.Core.Conversion
{
	public class RamphastosConverter
	{
		public static string ConvertToString(object valueOfProperty)
		{
			if (valueOfProperty == null) return "";
			string convertedValue;
			// For example, 3.5 becomes "3.5" or "3,5" depending on culture; types that are not
			// IConvertible, such as Guid, fall back to ToString.
			if (valueOfProperty is IConvertible)
				convertedValue = Convert.ChangeType(valueOfProperty, typeof(string)) as string;
			else
				convertedValue = valueOfProperty.ToString();
			return convertedValue;
		}
		/// <summary>
		/// The order matters: IConvertible (except enums) first, then Guid, then the delegate, then
		/// enums by name or number. Any other type without a delegate throws NotImplementedException.
		/// </summary>
		public static object ConvertFromString(string value, Type propertyType, Func<string, Type, object> deserializerDelegate = null)
		{
			object retobj;
			if (typeof(IConvertible).IsAssignableFrom(propertyType) && !propertyType.IsEnum)
			{
				// Enums are kept out of this branch because Convert.ChangeType cannot turn a
				// string into an enum.
				retobj = Convert.ChangeType(value, propertyType);
			}
			else if (propertyType == typeof(Guid))
			{
				retobj = new Guid(value);
			}
			else if (deserializerDelegate != null)
			{
				retobj = deserializerDelegate(value, propertyType);
			}
			else if (propertyType.IsEnum)
			{
				// Accepts a member name or a numeric string and throws on text that is neither;
				// names are matched case-sensitively.
				retobj = Enum.Parse(propertyType, value);
			}
			else
			{
				throw new NotImplementedException(string.Format("Conversion from string to {0} is not implemented", propertyType));
			}
			return retobj;
		}

		public static string FirstCharToUpper(string input)
		{
			switch (input)
			{
				case null: throw new ArgumentNullException(nameof(input));
				case "" : throw new ArgumentException($"{nameof(input)} cannot be empty", nameof(input));
				// Only the first character changes, using the current culture: "hello" becomes
				// "Hello".
				default : return input.First().ToString().ToUpper() + input.Substring(1);
			}
		}
	}
}
