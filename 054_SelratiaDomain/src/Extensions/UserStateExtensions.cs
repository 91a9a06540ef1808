/*
 * Extension methods on IUserState that read and write the per-user default group oids held in
 * GroupSettings. They also expose principal, clipboard, custom naming and settings data, and
 * decide whether a user may open a ColorQuality. When GroupSettings is missing, the group oid
 * getters return Guid.Empty, or null for the nullable ones, and the setters change nothing. Only
 * the folder access getter tries to recover, by reloading user settings through an
 * ILoginStateController taken from the service locator. HasAccessTo combines a group membership
 * test with a permission check for correction jobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.CustomNaming;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Extensions;

public static class UserStateExtensions
{
    /// <summary>
    /// Permissions a principal must hold before HasAccessTo lets it open a color quality whose job
    /// type is a correction.
    /// </summary>
    public static readonly Permissions.Permission[] RequiredPermissionsToAccessColorQualityWithCorrection = { Permissions.Permission.ColorQualityRecipeCorrectionAllowed };
    
    /// <summary>
    /// An empty Guid counts as missing. The method then reloads user settings once and reads again.
    /// If the oid is still empty, it logs an error naming whether GroupSettings or the oid itself
    /// was absent, and returns Guid.Empty.
    /// </summary>
    public static Guid GetFolderAccessDefaultGroupOid(this IUserState currentUserState, IColibriLogger logger)
    {
        var folderAccessDefaultGroupOid = currentUserState.GroupSettings?.FolderAccessGroupOid ?? Guid.Empty;

        if (folderAccessDefaultGroupOid == Guid.Empty)
        {
            logger.Info($"FolderAccessDefaultGroupOid was null");
            ILoginStateController loginStateController = ObjectFactory.Create<ILoginStateController>();
            // The load runs on a thread-pool task while this thread blocks on Wait until it
            // finishes, so the read below sees whatever the load stored. A failed load surfaces
            // here as an AggregateException.
            Task.Run(() => loginStateController.LoadUserSettingsAsync(currentUserState, CancellationToken.None)).Wait();
            folderAccessDefaultGroupOid = currentUserState.GroupSettings?.FolderAccessGroupOid ?? Guid.Empty;

            if (folderAccessDefaultGroupOid == Guid.Empty)
            {
                var text = currentUserState.GroupSettings == null ? "GroupSettings" : "FolderAccessGroupOid";
                logger.ErrorFormat($"Can't get FolderAccessDefaultGroupOid {{0}} was null", text);
            }
        }
        
        return folderAccessDefaultGroupOid;
    }
    
    /// <summary>
    /// When GroupSettings is null the new value is dropped without notice, and the same holds for
    /// every setter below.
    /// </summary>
    public static void SetFolderAccessDefaultGroupOid(this IUserState currentUserState, Guid folderAccessDefaultGroupOid, CancellationToken cancellationToken)
    {
        if (currentUserState.GroupSettings != null)
        {
            currentUserState.GroupSettings.FolderAccessGroupOid = folderAccessDefaultGroupOid;
        }
    }

    /// <summary>
    /// Returns Guid.Empty both when GroupSettings is missing and when the stored oid is empty.
    /// Unlike the folder access getter, it never reloads settings.
    /// </summary>
    public static Guid GetCostDefaultGroupOid(this IUserState currentUserState, CancellationToken cancellationToken)
    {
        var costDefaultGroupOid = currentUserState.GroupSettings?.CostGroupOid ?? Guid.Empty;
        return costDefaultGroupOid;
    }

    public static void SetCostDefaultGroupOid(this IUserState currentUserState, Guid costDefaultGroupOid, CancellationToken cancellationToken)
    {
        if (currentUserState.GroupSettings != null)
        {
            currentUserState.GroupSettings.CostGroupOid = costDefaultGroupOid;
        }
    }
    
    public static Guid GetTintingCostDefaultGroupOid(this IUserState currentUserState, CancellationToken cancellationToken)
    {
        return currentUserState.GroupSettings?.TintingCostGroupOid ?? Guid.Empty;
    }

    public static void SetTintingCostDefaultGroupOid(this IUserState currentUserState, Guid tintingCostDefaultGroupOid, CancellationToken cancellationToken)
    {
        if (currentUserState.GroupSettings != null)
        {
            currentUserState.GroupSettings.TintingCostGroupOid = tintingCostDefaultGroupOid;
        }
    }
    
    public static Guid GetTintStrengthGroupOid(this IUserState currentUserState, CancellationToken cancellationToken)
    {
        return currentUserState.GroupSettings?.TintStrengthGroupOid ?? Guid.Empty;
    }

    public static void SetTintStrengthGroupOid(this IUserState currentUserState, Guid tintStrengthGroupOid, CancellationToken cancellationToken)
    {
        if (currentUserState.GroupSettings != null)
        {
            currentUserState.GroupSettings.TintStrengthGroupOid = tintStrengthGroupOid;
        }
    }
    
    public static Guid GetIngredientVisibilityGroupOid(this IUserState currentUserState, CancellationToken cancellationToken)
    {
        return currentUserState.GroupSettings?.IngredientVisibilityGroupOid ?? Guid.Empty;
    }

    public static void SetIngredientVisibilityGroupOid(this IUserState currentUserState, Guid ingredientVisibilityGroupOid, CancellationToken cancellationToken)
    {
        if (currentUserState.GroupSettings != null)
        {
            currentUserState.GroupSettings.IngredientVisibilityGroupOid = ingredientVisibilityGroupOid;
        }
    }

    /// <summary>
    /// Nullable oid: null means either no GroupSettings or no stored default, and the caller cannot
    /// tell which.
    /// </summary>
    public static Guid? GetEvaluationDefaultGroupOid(this IUserState currentUserState, CancellationToken cancellationToken)
    {
        return currentUserState.GroupSettings?.EvaluationDefaultGroupOid;
    }

    public static void SetEvaluationDefaultGroupOid(this IUserState currentUserState, Guid? evaluationDefaultGroupOid, CancellationToken cancellationToken)
    {
        if (currentUserState.GroupSettings != null)
        {
            currentUserState.GroupSettings.EvaluationDefaultGroupOid = evaluationDefaultGroupOid;
        }
    }
    
    public static Guid? GetInkMatchDefaultGroupOid(this IUserState currentUserState, CancellationToken cancellationToken)
    {
        return currentUserState.GroupSettings?.InkMatchDefaultGroupOid;
    }

    public static void SetInkMatchDefaultGroupOid(this IUserState currentUserState, Guid? inkMatchDefaultGroupOid, CancellationToken cancellationToken)
    {
        if (currentUserState.GroupSettings != null)
        {
            currentUserState.GroupSettings.InkMatchDefaultGroupOid = inkMatchDefaultGroupOid;
        }
    }

    public static void SetPrincipal(this IUserState currentUserState, System.Security.Principal.IPrincipal newPrincipal)
    {
        // The cast throws InvalidCastException for a principal that is not a ClaimsPrincipal. A
        // null principal is stored as null.
        currentUserState.Principal = (System.Security.Claims.ClaimsPrincipal)newPrincipal;
    }
    
    public static void UpdateFromToken(this IUserState currentUserState, string accessToken)
    {
        // Delegates the whole update to UpdatePrincipalFromToken from the auth infrastructure
        // extensions.
        currentUserState.UpdatePrincipalFromToken(accessToken);
    }

    public static void SetClipboard(this IUserState currentUserState, string clipboard)
    {
        currentUserState.UserClipboard = clipboard;
    }
    
    public static string GetClipboard(this IUserState currentUserState)
    {
        // Unlike SetClipboard, these getters use ?., so a null user state returns null instead of
        // throwing.
        return currentUserState?.UserClipboard;
    }

    public static CustomNamingMap GetCustomNamingMap(this IUserState currentUserState)
    {
        return currentUserState?.CustomNaming;
    }

    public static Selratia.Domain.Tuples.SettingsServerSettingsDto GetSettingsDto(this IUserState currentUserState)
    {
        return currentUserState?.SettingsServerSettings;
    }
    
    #region HasAccessTo

    /// <summary>
    /// Denies access in two cases: a non-null group list shares no group with the user, or the job
    /// is a correction and the principal lacks the correction permission. For example, groups {A,
    /// B} with the user in B passes the first test, and a non-correction job then returns true
    /// without checking permissions.
    /// </summary>
    public static bool HasAccessTo(this IUserState currentUserState, ColorQuality colorQuality, IReadOnlyList<Guid> selratiaUserGroupOids)
    {
        // When selratiaUserGroupOids is null, the comparison is null == false, so the group check
        // is skipped. An empty list gives Any() as false and denies access.
        if (selratiaUserGroupOids?.Any(currentUserState.IsInColibriGroup) == false)
        {
            return false;
        }

        // Because of &&, the principal is only consulted for correction jobs, so other jobs never
        // read Principal.
        if (colorQuality.JobType.IsCorrection && !currentUserState.Principal.HasColibriPermissions(RequiredPermissionsToAccessColorQualityWithCorrection))
        {
            return false;
        }

        return true;
    }

    #endregion
}
