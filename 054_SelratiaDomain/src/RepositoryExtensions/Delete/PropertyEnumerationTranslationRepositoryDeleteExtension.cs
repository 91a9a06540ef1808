/*
 * Deletes property enumeration translations by marking each one deleted and passing the list to
 * the repository's SaveAsync. Success means a non-zero saved count. The single-item overload wraps
 * its argument in an array and forwards to the list overload.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class PropertyEnumerationTranslationRepositoryDeleteExtension
  {
    public static async Task<bool> DeleteAsync(this IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository,
      IList<PropertyEnumerationTranslation> propertyEnumerationTranslations, CancellationToken cancellationToken)
    {
      // A null or empty list returns true at once, without creating a logger or calling the
      // repository.
      if(propertyEnumerationTranslations is null
        || propertyEnumerationTranslations.Count == 0)
      {
        return true;
      }

      IColibriLoggerSingleton logger = ObjectFactory.Create<IColibriLoggerSingleton>();

      try
      {
        foreach(PropertyEnumerationTranslation enumerationTranslation in propertyEnumerationTranslations)
        {
          enumerationTranslation.SetTrackingStateToDeleted();
        }

        int res = await propertyEnumerationTranslationRepository.SaveAsync(propertyEnumerationTranslations, cancellationToken)
          .ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} PropertyEnumerationTranslation(s) affected {1} row(s).", propertyEnumerationTranslations.Count, res);
        // A count of zero yields false even though no exception occurred.
        return res != 0;
      }
      catch(Exception e)
      {
        logger.Error("Delete failed!", e);
        return false;
      }
    }

    public static async Task<bool> DeleteAsync(this IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository,
      PropertyEnumerationTranslation propertyEnumerationTranslation, CancellationToken cancellationToken)
    {
      return await propertyEnumerationTranslationRepository.DeleteAsync(new[] {propertyEnumerationTranslation}, cancellationToken).ConfigureAwait(false);
    }
  }
}
