/*
 * Types implementing this expose a string-keyed Dictionary of CustomPropertyReadOnlyModel values.
 */
using System.Collections.Generic;

namespace Selratia.CustomProperties.Abstractions.PublishedLanguage;

public interface IHasCustomPropertiesAsReadOnly
{
    Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly { get; }
}
