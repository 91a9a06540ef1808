/*
 * Loads property enumeration translations for a set of oids in batches: the oids are split into
 * chunks of 100, each chunk becomes one repository query through a new filter set, and the batches
 * are joined in chunk order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Collections;

namespace Selratia.Domain.RepositoryExtensions;

public static class PropertyEnumerationTranslationRepositoryExtension
{
    public static async Task<IList<PropertyEnumerationTranslation>> GetByOidsAsync(this IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository, ICollection<Guid> oids, CancellationToken cancellationToken = default)
    {
        var propertyEnumerationTranslations = new List<PropertyEnumerationTranslation>();
        foreach (IEnumerable<Guid> chunk in oids.SplitInChunks(100))
        {
            var filterSet = new PropertyEnumerationTranslationFilterSet();
            // The chunk is added as property enumeration oids, so the filter matches translations
            // by the property enumeration they belong to.
            filterSet.AddPropertyEnumerationOids(chunk);
            IList<PropertyEnumerationTranslation> batch = await propertyEnumerationTranslationRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
            // Batches are appended as returned, with no deduplication or reordering across chunks.
            propertyEnumerationTranslations.AddRange(batch);
        }

        return propertyEnumerationTranslations;
    }
}
