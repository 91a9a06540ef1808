/*
 * Extension methods that load user groups through IColibriUserGroupRepository by building a
 * ColibriUserGroupFilterSet and passing it to GetByFilterAsync. One method builds the filter from
 * the user groups carried in the current principal's claims. It gets the user state from the
 * shared ServiceLocator object factory. The other method builds the filter from a set of OIDs the
 * caller supplies. Neither method catches exceptions, so repository failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.RepositoryExtensions
{

    public static class SelratiaUserGroupRepositoryExtension
    {

        /// <summary>
        /// Loads the user groups the current user has access to.
        /// </summary>
        public static async Task<IList<ColibriUserGroup>> LoadAllAccessibleSelratiaUserGroupsAsync(this IColibriUserGroupRepository selratiaUserGroupRepository)
        {
            IObjectFactory objectFactory = ServiceLocator.ObjectFactory;
            IUserState userState = objectFactory.Create<IUserState>();

            objectFactory.CreateLogger(typeof(ResultRepositoryExtension)).Debug("Loading all user groups the current user has access to.");

            // The filter is seeded with the group identifiers that UserGroupsFromClaims reads from
            // the current principal, so the result is limited to the groups named in those claims.
            ColibriUserGroupFilterSet selratiaUserGroupFilterSet =
                new ColibriUserGroupFilterSet(userState.Principal.UserGroupsFromClaims());
            // This method accepts no cancellation token, so the query always runs with
            // CancellationToken.None and the caller cannot cancel it.
            IList<ColibriUserGroup> selratiaUserGroups = await selratiaUserGroupRepository.GetByFilterAsync(selratiaUserGroupFilterSet, CancellationToken.None).ConfigureAwait(false);
            return selratiaUserGroups;
        }

        /// <summary>
        /// Retrieves SelratiaUserGroups by its <paramref name="selratiaUserGroupOids"/>. 
        /// </summary>
        /// <param name="selratiaUserGroupOids">The ColibriUserGroup Oid.</param>
        /// <param name="forNavigation">if set to <c>true</c> [for navigation].</param>
        /// <returns>The SelratiaUserGroups found.</returns>
        public static async Task<IList<ColibriUserGroup>> GetByOidsAsync(
            this IColibriUserGroupRepository selratiaUserGroupRepository,
            ICollection<Guid> selratiaUserGroupOids,
            bool forNavigation = false,
            CancellationToken cancellationToken = default
        )
        {
            // A null or empty collection returns a new empty list without touching the repository.
            if (selratiaUserGroupOids == null || selratiaUserGroupOids.Count == 0)
            {
                return new List<ColibriUserGroup>();
            }

            ColibriUserGroupFilterSet selratiaUserGroupFilterSet = new ColibriUserGroupFilterSet(selratiaUserGroupOids);
            selratiaUserGroupFilterSet.ForNavigation = forNavigation;
            // Custom properties are excluded exactly when loading for navigation: forNavigation
            // true sets both flags true, and false leaves both false.
            selratiaUserGroupFilterSet.ExcludeCustomProperties = forNavigation;

            IList<ColibriUserGroup> selratiaUserGroupResultSet = await selratiaUserGroupRepository.GetByFilterAsync(selratiaUserGroupFilterSet, cancellationToken).ConfigureAwait(false);
            return selratiaUserGroupResultSet;
        }

    }

}
