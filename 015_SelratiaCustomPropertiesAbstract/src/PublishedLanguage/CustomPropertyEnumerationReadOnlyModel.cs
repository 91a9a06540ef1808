/*
 * Immutable model of one allowed enumeration value, with its label, sort order, group ids and
 * translations keyed by culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selratia.CustomProperties.Abstractions.PublishedLanguage
{
	public record CustomPropertyEnumerationReadOnlyModel(
		string PropertyValue,
		string DisplayName,
		int SortOrder,
		string AllowedParentValuesRegEx,
		IReadOnlyCollection<Guid> Groups,
		IReadOnlyDictionary<CultureInfo, string> TranslatedLabels
	);
}
