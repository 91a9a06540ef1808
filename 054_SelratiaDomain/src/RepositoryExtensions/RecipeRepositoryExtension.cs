/*
 * Loads recipes through ResultFilterSet queries, either by a collection of primary keys or by the
 * folder that holds them. Each method sets the navigation flag and custom property exclusions on
 * the filter before making a single repository call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions;

public static class RecipeRepositoryExtension
{
    public static async Task<IList<Recipe>> GetByOidsAsync(this IRecipeRepository recipeRepository, ICollection<Guid> primaryKeys, bool forNavigation = false, CancellationToken cancellationToken = default)
    {
        // An empty key collection returns a new empty list without querying the repository.
        if (primaryKeys.Count == 0)
        {
            return new List<Recipe>();
        }

        var resultFilterSet = new ResultFilterSet(primaryKeys);
        resultFilterSet.ForNavigation = forNavigation;
        // Custom properties are excluded exactly when loading for navigation, so the default call,
        // which is not for navigation, includes them.
        resultFilterSet.ExcludeCustomProperties = forNavigation;
        return await recipeRepository.GetByFilterAsync(resultFilterSet, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Unlike GetByOidsAsync, this defaults forNavigation to true, and the custom property
    /// exclusions are set independently by the caller.
    /// </summary>
    public static async Task<IList<Recipe>> GetByFolderAsync(this IRecipeRepository recipeRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation = true, CancellationToken cancellationToken = default)
    {
        try
        {
            var resultFilterSet = new ResultFilterSet();
            resultFilterSet.AddFolderPks(folderOid);
            resultFilterSet.ExcludeCustomProperties = excludeCustomProperties;
            resultFilterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
            resultFilterSet.ForNavigation = forNavigation;

            return await recipeRepository.GetByFilterAsync(resultFilterSet, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Cancellation passes through without being logged.
            throw;
        }
        catch (Exception e)
        {
            var logger = ObjectFactory.CreateLogger(typeof(RecipeRepositoryExtension));
            // Other failures are logged with the folder oid and rethrown with their original
            // stack, so callers still see the exception.
            logger.Error($"Error while retrieving folder content for folder with OID={folderOid}", e);
            throw;
        }
    }
}
