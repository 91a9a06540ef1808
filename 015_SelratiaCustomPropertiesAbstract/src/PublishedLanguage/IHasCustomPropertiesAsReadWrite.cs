/*
 * Types implementing this expose a string-keyed Dictionary of CustomPropertyReadWriteModel values.
 */
using System.Collections.Generic;

namespace Selratia.CustomProperties.Abstractions.PublishedLanguage;

public interface IHasCustomPropertiesAsReadWrite
{
    Dictionary<string, CustomPropertyReadWriteModel> CustomPropertiesAsReadWrite { get; }
}
