/*
 * Deletes custom properties by marking them deleted in parallel and saving the list through the
 * property repository. The parallelism is capped by the configured degree. The single-item
 * overload forwards a one-element array to the list overload.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;

using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Services;

using System.Threading;
using System.Threading.Tasks;


namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class PropertyRepositoryDeleteExtension
  {
    public static async Task<bool> DeleteAsync(this IPropertyRepository propertyRepository, IList<Property> properties, CancellationToken cancellationToken)
    {
      IColibriLogger logger = ObjectFactory.CreateLogger(typeof(PropertyRepositoryDeleteExtension));

      try
      {
        // The limit comes from a provider that is resolved through ObjectFactory on every call.
        ParallelOptions options = new ParallelOptions() { MaxDegreeOfParallelism = ObjectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism() };
        Parallel.ForEach(properties, options, property => property.SetTrackingStateToDeleted());

        int res = await propertyRepository.SaveAsync(properties, cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} (Custom) Property/Properties affected {1} row(s).", properties.Count, res);
        // Returns true regardless of the saved row count. Only ColibriDbUpdateConcurrencyException
        // is caught, logged as a warning and turned into false. Any other exception, including one
        // from a null list, reaches the caller.
        return true;
      }
      catch(ColibriDbUpdateConcurrencyException exception)
      {
        logger.Warn("Error during delete of custom property.", exception);
        return false;
      }
    }

    public static async Task<bool> DeleteAsync(this IPropertyRepository propertyRepository, Property property, CancellationToken cancellationToken)
    {
      return await propertyRepository.DeleteAsync(new[] {property}, cancellationToken).ConfigureAwait(false);
    }
  }
}
