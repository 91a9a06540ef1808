/*
 * Exposes a mutable string-keyed dictionary of domain custom properties.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Tracking;

public interface IHasCustomProperties
{
    Dictionary<string, DomainCustomProperty> CustomProperties { get; }
}
