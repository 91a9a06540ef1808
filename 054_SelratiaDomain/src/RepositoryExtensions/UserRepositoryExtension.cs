using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable CS1998

namespace Selratia.Domain.RepositoryExtensions
{
    /// <summary>
    /// Extension methods over IUserRepository to look users up by name, create missing users and
    /// add default groups.
    /// </summary>
    public static class UserRepositoryExtension
    {
        public static async Task<ColibriUser> GetCurrentAsync(this IUserRepository userRepository,
            IUserState userState, bool forNavigation, CancellationToken ct)
        {
            // The principal's user id is the name used for lookup, so the result is null when no
            // stored user has that name.
            string userName = userState.Principal.UserId();
            var selratiaUser = await GetByNameAsync(userRepository, userName, forNavigation, ct)
                .ConfigureAwait(false);
            return selratiaUser;
        }

        public static ColibriUser GetCurrent(this IUserRepository userRepository, IUserState userState,
            bool forNavigation, CancellationToken ct)
        {
            // Sync wrapper that blocks on .Result; a failure surfaces as an AggregateException
            // rather than the original exception.
            return Task.Run(() => GetCurrentAsync(userRepository, userState, forNavigation, ct), ct).Result;
        }


        public static async Task<ColibriUser?> GetByNameAsync(this IUserRepository userRepository,
            string selratiaUser, bool forNavigation, CancellationToken ct = default)
        {
            var cs = new ColibriUserFilterSet();
            cs.ForNavigation = forNavigation;
            cs.AddNames(selratiaUser);

            IList<ColibriUser> selratiaUsers = await userRepository.GetByFilterAsync(cs, ct).ConfigureAwait(false);

            if (selratiaUsers == null || selratiaUsers.Count == 0)
            {
                return null;
            }

            // Names are expected to be unique; more than one match throws instead of picking one.
            if (selratiaUsers.Count > 1)
            {
                throw new ArgumentException($"Get user '{selratiaUser}' by name returned more than one entry.");
            }

            return selratiaUsers[0];
        }

        public static ColibriUser GetByName(this IUserRepository userRepository,
            string selratiaUser, bool forNavigation, CancellationToken ct)
        {
            return Task.Run(() => GetByNameAsync(userRepository, selratiaUser, forNavigation, ct), ct).Result;
        }

        /// <summary>
        ///     Gets the user with the specified name from the database.
        ///     In case the user did not exist yet, it will created and stored in the database.
        /// </summary>
        /// <param name="userRepository">The repository for querying user specific data from the database.</param>
        /// <param name="selratiaUser">The unique user identifier.</param>
        /// <param name="forNavigation">Indicates whether the user will be loaded for navigation purposes or not.</param>
        /// <param name="ct">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>A <see cref="ColibriUser"/> representing the existing or newly created user.</returns>
        public static async Task<ColibriUser?> GetOrCreateUserAsync(this IUserRepository userRepository,
            string selratiaUser, bool forNavigation, CancellationToken ct = default)
        {
            // The user name also serves as the display name.
            return await GetOrCreateUserAsync(userRepository, selratiaUser, selratiaUser, forNavigation, ct);
        }

        /// <summary>
        ///     Gets the user with the specified name from the database.
        ///     In case the user did not exist yet, it will created and stored in the database.
        /// </summary>
        /// <param name="userRepository">The repository for querying user specific data from the database.</param>
        /// <param name="userName">The unique user identifier.</param>
        /// <param name="userDisplayName">The name to be used for user display purposes, i.e. "DARTHVADER"</param>
        /// <param name="forNavigation">Indicates whether the user will be loaded for navigation purposes or not.</param>
        /// <param name="ct">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>A <see cref="ColibriUser"/> representing the existing or newly created user.</returns>
        public static async Task<ColibriUser> GetOrCreateUserAsync(this IUserRepository userRepository,
            string userName, string userDisplayName, bool forNavigation, CancellationToken ct = default)
        {
            ColibriUser? user = await GetByNameAsync(userRepository, userName, forNavigation, ct).ConfigureAwait(false);
            if (user != null)
            {
                return user;
            }

            // The random password is 30 non-zero bytes, which Base64 encodes to exactly 40
            // characters with no padding, since 30 is a multiple of 3.
            using var rng = RandomNumberGenerator.Create();
            var bytes = new byte[30];
            rng.GetNonZeroBytes(bytes);
            string randomSelratiaPassword = Convert.ToBase64String(bytes);

            var userFactory = ServiceLocator.ObjectFactory.Create<IColibriUserFactory>();
            var newUser = userFactory.Create(
                userName, 
                randomSelratiaPassword, 
                userDisplayName, 
                eMail: "", 
                languageCode: "en", 
                mustChangePassword: null, 
                isActive: null);

            // The saved user is reloaded by key, so the caller receives the stored state rather
            // than the in-memory instance.
            await userRepository.SaveAsync(newUser, ct).ConfigureAwait(false);

            return await userRepository.GetSingleAsync(newUser.Oid, ct).ConfigureAwait(false);
        }

        public static async Task AddDefaultGroupsAsync(this IUserRepository userRepository,
            ColibriUser user, IList<Guid>? defaultGroups = null, CancellationToken ct = default)
        {
            // Returns before the null check on user, so a null user with no groups does not throw.
            if (defaultGroups == null || defaultGroups.Count == 0)
            {
                return; // NOP
            }

            Check.ArgumentNullCheck(user, nameof(user), nameof(AddDefaultGroupsAsync));

            // Reloads the user so existing memberships reflect the database before comparing.
            var userReloaded = await userRepository.GetSingleAsync(user.Oid, ct).ConfigureAwait(false);

            // Only groups not already linked are added, so calling this twice adds no duplicate
            // memberships; a group repeated in defaultGroups, however, is added each time it
            // appears.
            var existingGroups = new HashSet<Guid>(userReloaded.ColibriUserGroupUser.Select(i => i.ColibriUserGroupOid));
            var missingGroups = defaultGroups.Where(oid => !existingGroups.Contains(oid));

            foreach (var groupOid in missingGroups)
            {
                userReloaded.AddColibriUserGroup(groupOid);
            }

            await userRepository.SaveAsync(userReloaded, ct);
        }
    }
}
