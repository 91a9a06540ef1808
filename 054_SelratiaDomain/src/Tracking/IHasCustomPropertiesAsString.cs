/*
 * Readable-oid entity exposing custom properties as string-keyed read-only models; the returned
 * dictionary type is still mutable.
 */
using System;
using System.Collections.Generic;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Tracking;

public interface IHasCustomPropertiesAsString : IHasReadableOid<Guid>
{
    Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly { get; }
}
