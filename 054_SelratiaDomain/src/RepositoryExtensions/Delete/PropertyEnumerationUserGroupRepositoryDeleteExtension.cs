/*
 * Deletes property enumeration user groups. Each entity is marked deleted in a sequential loop,
 * the whole list goes to one SaveAsync call, and the saved count decides the result. The
 * single-item overload forwards a one-element array to the list overload.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class PropertyEnumerationUserGroupRepositoryDeleteExtension
  {
    public static async Task<bool> DeleteAsync(this IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository,
      IList<PropertyEnumerationUserGroup> propertyEnumerationUserGroups, CancellationToken cancellationToken)
    {
      // Null or empty input counts as success and skips both logger creation and the save.
      if(propertyEnumerationUserGroups is null
        || propertyEnumerationUserGroups.Count == 0)
      {
        return true;
      }


      IColibriLoggerSingleton logger = ObjectFactory.Create<IColibriLoggerSingleton>();

      try
      {
        foreach(PropertyEnumerationUserGroup enumerationUserGroup in propertyEnumerationUserGroups)
        {
          enumerationUserGroup.SetTrackingStateToDeleted();
        }

        int res = await propertyEnumerationUserGroupRepository.SaveAsync(propertyEnumerationUserGroups, cancellationToken)
          .ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} PropertyEnumerationUserGroup(s) affected {1} row(s).", propertyEnumerationUserGroups.Count, res);
        // True for any non-zero saved count; a count of zero returns false.
        return res != 0;
      }
      catch(Exception e)
      {
        logger.Error("Delete failed!", e);
        return false;
      }
    }

    public static async Task<bool> DeleteAsync(this IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository,
      PropertyEnumerationUserGroup propertyEnumerationUserGroup, CancellationToken cancellationToken)
    {
      return await propertyEnumerationUserGroupRepository.DeleteAsync(new[] {propertyEnumerationUserGroup}, cancellationToken).ConfigureAwait(false);
    }
  }
}
