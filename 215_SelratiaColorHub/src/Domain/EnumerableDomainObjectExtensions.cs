/*
 * Projects sequences of domain objects to their Id or SourceId values; both use deferred Select,
 * so nothing is read until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.ColorHub.Domain
{
    public static class EnumerableDomainObjectExtensions
    {
        public static IEnumerable<Guid> SelectIds(this IEnumerable<DomainObject> source)
        {
            return source.Select(x => x.Id);
        }

        public static IEnumerable<Guid> SelectSourceIds(this IEnumerable<DomainObjectWithSourceId> source)
        {
            return source.Select(x => x.SourceId);
        }
    }
}
