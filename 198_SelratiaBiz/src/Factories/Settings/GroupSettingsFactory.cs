/*
 * Builds GroupSettings that hold four group ids. CreateEmptyGroupSettings decides only the folder
 * access id, using the app type, the current claims principal and the classic user settings. It
 * then passes that id with three Guid.Empty values to CreateGroupSettings, which copies all four
 * onto a new instance.
 */
using System;
using System.Linq;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Biz.Factories.Settings;

public class GroupSettingsFactory(
    IColibriLoggerSingleton logger,
    IAppType appType,
    IClassicUserSettings classicUserSettings,
    IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    : EntityFactoryBase<GroupSettings>, IGroupSettingsFactory
{
    public GroupSettings CreateEmptyGroupSettings(string userId)
    {
        var empty = Guid.Empty;
        // A null or empty userId returns all four ids as Guid.Empty without reading the principal.
        if (string.IsNullOrEmpty(userId))
        {
            return CreateGroupSettings(empty, empty, empty, empty);
        }

        var isRichClient = appType.IsColibri;
        var principal = colibriClaimsPrincipalProvider.ClaimsPrincipal;
        // The saved default group is used only for the rich client and only when the requested
        // user is the signed-in principal; it drops back to Guid.Empty if the principal's group
        // claims no longer contain it.
        if (isRichClient && userId == principal.UserId())
        {
            empty = classicUserSettings.GetDefaultGroup();
            if (!principal.UserGroupsFromClaims().Contains(empty))
            {
                empty = Guid.Empty;
                logger.Debug("The current principal is not member of the saved default group, or the default group has been deleted.");
            }
        }
        else
        {
            logger.DebugFormat("not rich client {0} or userId {1} != CurrentPrincipal: {2}",
                               isRichClient, userId, principal.UserId());
        }

        return CreateGroupSettings(empty, Guid.Empty, Guid.Empty, Guid.Empty);
    }
    
    public GroupSettings CreateGroupSettings(Guid folderAccessGroupOid, Guid costGroupOid, Guid tintingCostGroupOid, Guid tintStrengthGroupOid)
    {
        var result = new GroupSettings();
        result.FolderAccessGroupOid = folderAccessGroupOid;
        result.CostGroupOid = costGroupOid;
        result.TintingCostGroupOid = tintingCostGroupOid;
        result.TintStrengthGroupOid = tintStrengthGroupOid;
        return result;
    }
}
