/*
 * Deletes property type user groups by marking each one deleted and saving the list. It uses a
 * logger supplied by the caller instead of one from a service locator. The single-item overload
 * forwards a one-element array to the list overload.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class PropertyTypeUserGroupRepositoryDeleteExtension
  {
    public static async Task<bool> DeleteAsync(this IPropertyTypeUserGroupRepository propertyTypeUserGroupRepository, IList<PropertyTypeUserGroup> propertyTypeUserGroups, IColibriLogger logger, CancellationToken cancellationToken)
    {
      // Null or empty input returns true before the logger is checked, so a null logger passes in
      // that case.
      if(propertyTypeUserGroups is null
        || propertyTypeUserGroups.Count == 0)
      {
        return true;
      }

      // Runs outside the try, so whatever it throws reaches the caller instead of becoming false.
      Check.ArgumentNullCheck(logger, nameof(logger), "DeleteAsync");

      try
      {
        foreach(PropertyTypeUserGroup typeUserGroup in propertyTypeUserGroups)
        {
          typeUserGroup.SetTrackingStateToDeleted();
        }

        int res = await propertyTypeUserGroupRepository.SaveAsync(propertyTypeUserGroups, cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} PropertyTypeUserGroup(s) affected {1} row(s).", propertyTypeUserGroups.Count, res);
        // A non-zero saved count means success. Any exception inside the try is logged through the
        // supplied logger and returns false.
        return res != 0;
      }
      catch(Exception e)
      {
        logger.Error("Delete failed!", e);
        return false;
      }
    }

    public static async Task<bool> DeleteAsync(this IPropertyTypeUserGroupRepository propertyTypeUserGroupRepository, PropertyTypeUserGroup propertyTypeUserGroup, IColibriLogger logger, CancellationToken cancellationToken)
    {
      return await propertyTypeUserGroupRepository.DeleteAsync(new[] {propertyTypeUserGroup}, logger, cancellationToken).ConfigureAwait(false);
    }
  }
}
