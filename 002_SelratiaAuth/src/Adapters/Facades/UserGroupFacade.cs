/*
 * Returns the current user groups of one of three categories, chosen by a label, as DTOs holding
 * each group's OID and name. The public method checks the label and dispatches to one private
 * method per category. Each of those awaits the matching repository query, maps every entry and
 * materializes a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Entities.ColibriUser;

namespace Selratia.Auth.Adapters.Facades {
    public class UserGroupFacade {
        private ISelratiaUserGroupRepository selratiaUserGroupRepository;

        public UserGroupFacade(ISelratiaUserGroupRepository selratiaUserGroupRepository) {
            this.selratiaUserGroupRepository = selratiaUserGroupRepository;
        }
        
        public async Task<IList<ColibriUserGroupAndNameDto>> GetCurrentUserGroups(string groupLabel, CancellationToken ct = default)
        {
            // An empty label and a null label both raise ArgumentNullException.
            if (string.IsNullOrEmpty(groupLabel))
            {
                throw new ArgumentNullException(nameof(groupLabel));
            }
            
            // Labels are matched exactly and case-sensitively; any other value raises
            // ArgumentException naming groupLabel.
            switch (groupLabel)
            {
                case "selratia":
                    return await GetCurrentSelratiaUserGroupsAsync(ct);
                case "ink-match":
                    return await GetCurrentInkMatchUserGroupsAsync(ct);
                case "evaluation":
                    return await GetCurrentEvaluationUserGroups(ct);
                default:
                    throw new ArgumentException("Unknown group label", nameof(groupLabel));
            }
        }

        private async Task<IList<ColibriUserGroupAndNameDto>> GetCurrentSelratiaUserGroupsAsync(CancellationToken ct = default)
        {
            // ToList runs the mapping immediately and returns a concrete list instead of a lazy
            // sequence.
            return (await selratiaUserGroupRepository
                    .GetCurrentSelratiaGroupsAsync(ct))
                .Select(Map)
                .ToList();
        }
        
        private async Task<IList<ColibriUserGroupAndNameDto>> GetCurrentInkMatchUserGroupsAsync(CancellationToken ct = default)
        {
            return (await selratiaUserGroupRepository
                    .GetCurrentInkMatchUserGroupsAsync(ct))
                .Select(Map)
                .ToList();
        }
        
        private async Task<IList<ColibriUserGroupAndNameDto>> GetCurrentEvaluationUserGroups(CancellationToken ct = default)
        {
            return (await selratiaUserGroupRepository
                    .GetCurrentEvaluationUserGroupsAsync(ct))
                .Select(Map)
                .ToList();
        }

        /// <summary>
        /// Copies Oid into UserGroupOid and Name into Name; no other fields are carried over.
        /// </summary>
        private ColibriUserGroupAndNameDto Map(
            ColibriUserGroupAndName selratiaUserGroupAndName)
        {
            return new ColibriUserGroupAndNameDto
            {
                UserGroupOid = selratiaUserGroupAndName.Oid,
                Name = selratiaUserGroupAndName.Name
            };
        }
        
    }
}
