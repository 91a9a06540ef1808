/*
 * Static helpers read ISO 12642 tag values out of parsed dictionaries of two shapes: tags mapped
 * to a list of values, and tags mapped to a single string. List-shaped getters first throw an
 * import exception when a tag carries more than one value, then read the first value. Numeric
 * getters log and return null when text does not parse, so callers see missing and malformed
 * values the same way. Further helpers split lines on a separator and drop empty pieces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.ImportExport.Iso12642
{
	public class Iso12642ParsingService
	{
		/// <summary>
		/// Resolved once through the service locator when the type is first used, then shared by
		/// all static methods.
		/// </summary>
		private static readonly IColibriLoggerSingleton Logger = ObjectFactory.Create<IColibriLoggerSingleton>();

		public static string? GetValueAsStringOrNull(IDictionary<string, IList<string>> dictionary, string key)
		{
			ThrowExceptionIfMultipleValuesDefinedForThisTag(dictionary, key);

			// A key holding exactly one value returns that value; an absent key returns null.
			return dictionary.TryGetValue(key, out IList<string>? values) ? values[0] : null;
		}

		public static string? GetValueAsStringOrNull(IDictionary<string, string> dictionary, string key)
		{
			return dictionary.TryGetValue(key, out string? values) ? values : null;
		}

		public static int? GetValueAsIntOrNull(IDictionary<string, IList<string>> dictionary, string key)
		{
			ThrowExceptionIfMultipleValuesDefinedForThisTag(dictionary, key);

			// ReSharper disable once InvertIf
			if (dictionary.TryGetValue(key, out IList<string>? dictionaryValues))
			{
				return TryParseInt(dictionaryValues[0]);
			}

			return null;
		}

		public static int? GetValueAsIntOrNull(IDictionary<string, string> dictionary, string key)
		{
			if (dictionary.TryGetValue(key, out string? dictionaryValue))
			{
				return TryParseInt(dictionaryValue);
			}

			return null;
		}

		/// <summary>
		/// Uses int.TryParse without a culture or style, so the current culture applies; text such
		/// as "12.5" fails, is logged and yields null.
		/// </summary>
		private static int? TryParseInt(string dictionaryValue)
		{
			if (int.TryParse(dictionaryValue, out int value))
			{
				return value;
			}

			Logger.ErrorFormat("cannot parse {0} as int", dictionaryValue);

			return null;
		}

		public static double? GetValueAsDoubleOrNull(IDictionary<string, string> dictionary, string key)
		{
			if (!dictionary.TryGetValue(key, out string? dictionaryValue))
			{
				return null;
			}

			// Unlike the int path, doubles parse with NumberStyles.Any and the invariant culture,
			// so "0.5" reads as 0.5 on any machine.
			if (double.TryParse(dictionaryValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double value))
			{
				return value;
			}

			Logger.ErrorFormat("cannot parse {0} as int", dictionaryValue);

			return null;
		}

		public static List<string> SplitLineUsingSpaceAsSeparator(string stringToSplit)
		{
			return SplitString(stringToSplit, " ");
		}

		public static List<string> SplitString(string stringToSplit, string separator)
		{
			// RemoveEmptyEntries collapses runs of the separator: "A  B " split on a space gives
			// ["A", "B"].
			var splitStringList = stringToSplit.Split(new[] { separator, }, StringSplitOptions.RemoveEmptyEntries);

			return splitStringList.ToList();
		}

		public static void ThrowExceptionIfMultipleValuesDefinedForThisTag(IDictionary<string, IList<string>> dictionary, string key)
		{
			// Returns when the key is absent or holds at most one value; only a count of two or
			// more reaches the throw.
			if (!dictionary.ContainsKey(key) || 1 >= dictionary[key].Count)
			{
				return;
			}

			Logger.ErrorFormat("{0} tag is defined multiple times", key);
			// The exception text comes from localized resources, with the tag name filled in.
			throw new Iso12642ImportFailedException(string.Format(LiteralsResx.Tag0IsDefinedMultipleTimes, key));
		}
	}
}
