/*
 * Refreshes the calculation server's known groups. It loads every user group from the repository
 * and hands their Oids to the group keeper, which merges them into its own set.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcServer;

public class CalcServerGroupUpdater : ICalcServerGroupUpdater
{
    private readonly ICalcServerGroupKeeper calcServerGroupKeeper;
    private readonly IColibriUserGroupRepository colibriUserGroupRepository;

    public CalcServerGroupUpdater(IColibriUserGroupRepository colibriUserGroupRepository, ICalcServerGroupKeeper calcServerGroupKeeper)
    {
        this.colibriUserGroupRepository = colibriUserGroupRepository;
        this.calcServerGroupKeeper = calcServerGroupKeeper;
    }

    public async Task UpdateGroupsAsync(CancellationToken ct)
    {
        System.Collections.Generic.IList<Domain.DbEntities.UserAggregate.ColibriUserGroup> userGroups = await colibriUserGroupRepository.GetAllAsync(ct).ConfigureAwait(false);
        // Only the Oid of each loaded group is passed on, so the keeper receives identifiers
        // rather than group entities.
        await calcServerGroupKeeper.AddCurrentColibriGroupsAsync(userGroups.Select(i => i.Oid), ct).ConfigureAwait(false);
    }
}
