/*
 * Defines the fixed set of sample lifecycle statuses, each pairing an enum value, an untranslated
 * name key, the permission that grants it and a stable GUID. Static arrays group the statuses for
 * filtering, and TransitionTable lists, for each status, the statuses it may move to.
 * GetAllowedTargetStates combines that table with the caller's claims: holders of
 * SampleAdminStatus start from every status, others start from the table row. Either way, each
 * candidate is kept only if the user holds that candidate's own permission. Lookups by enum, int
 * code or GUID fall back to Undefined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants;

public class SampleLifeCycleStatus
{
    //undefined when no lifecycle process was applied
    public static readonly SampleLifeCycleStatus Undefined = new(SampleLifeCycleStatusEnum.Undefined, "-", Permission.SampleStatusUndefined, new Guid("9DB2CA82-CBE3-4F91-A4EF-6CB7BDA1706B"));

    public static readonly SampleLifeCycleStatus Development = new(SampleLifeCycleStatusEnum.Development, "DEVELOPMENT", Permission.SampleStatusDevelopment, new Guid("2A61C0F9-41D7-4A4B-867A-E2C28461D99C"));

    public static readonly SampleLifeCycleStatus Approved = new(SampleLifeCycleStatusEnum.Approved, "APPROVED", Permission.SampleStatusApproved, new Guid("747A1438-EAA7-4592-A75F-A5FA14C224FB"));

    public static readonly SampleLifeCycleStatus Expired = new(SampleLifeCycleStatusEnum.Expired, "EXPIRED", Permission.SampleStatusExpired, new Guid("F028B6C9-97C5-4BC3-9B05-82097B1FA202"));

    public static readonly SampleLifeCycleStatus Archived = new(SampleLifeCycleStatusEnum.Archived, "ARCHIVED", Permission.SampleStatusArchived, new Guid("D30D1C30-2A7E-4BBD-8E1F-855B3C7139DD"));

    public static readonly SampleLifeCycleStatus Historized = new(SampleLifeCycleStatusEnum.Historized, "HISTORIZED", Permission.SampleStatusHistorized, new Guid("9BEA7B9B-7991-47EC-9309-7CD391CAC8E5"));

    public static readonly SampleLifeCycleStatus[] AllStates = [Undefined, Development, Approved, Expired, Archived, Historized];
    public static readonly SampleLifeCycleStatus[] AllButUndefinedStates = [Development, Approved, Expired, Archived, Historized];
    public static readonly SampleLifeCycleStatus[] AllButUndefinedHistorizedStates = [Development, Approved, Expired, Archived];
    /// <summary>
    /// The first element is null, so code iterating this array has to handle a null entry.
    /// </summary>
    public static readonly SampleLifeCycleStatus[] AllDefaultStatuesValueWhenNotDefined = [null!, Approved, Development, Undefined];
    public static readonly SampleLifeCycleStatus[] AllButArchivedHistorizedStates = [Undefined, Development, Approved, Expired];

    public static readonly IList<SampleLifeCycleStatus> AllStatesList = new List<SampleLifeCycleStatus>(AllStates);
    public static readonly IList<SampleLifeCycleStatus> AllButUndefinedHistorizedStatesList = new List<SampleLifeCycleStatus>(AllButUndefinedHistorizedStates);

    /// <summary>
    /// Builds a new list on each call, so a caller can change it without affecting others. The two
    /// entries are exactly the statuses for which IsArchivedOrDefault is true.
    /// </summary>
    public static List<SampleLifeCycleStatus> DefaultExcludeSampleLifeCycleStatusList()
    {
        return [Archived, Historized];
    }

    /// <summary>
    /// The keys are the instances themselves, and the class does not override Equals or
    /// GetHashCode, so lookups match by reference. The table is declared after the instances so
    /// that its keys are not null when it is built. Each row includes its own status, so staying
    /// put is a permitted target, subject to that status's permission.
    /// </summary>
    public static readonly Hashtable TransitionTable = new()
    {
        { Undefined, new[] { Undefined, Development, Approved, Archived } },
        { Development, new[] { Development, Approved, Archived } },
        { Approved, new[] { Approved, Expired, Archived } },
        { Expired, new[] { Expired, Approved, Archived } },
        { Archived, new[] { Archived } },
        { Historized, new[] { Historized } }
    };

    private readonly Permission permission;

    private SampleLifeCycleStatus(SampleLifeCycleStatusEnum statusEnum, string name, Permission permission, Guid itemOid)
    {
        StatusEnum = statusEnum;
        NameUntranslated = name;
        this.permission = permission;
        ItemOid = itemOid;
    }

    /// <summary>
    /// The int is cast without validation, so a code matching no status, e.g. 999, resolves to
    /// Undefined rather than throwing.
    /// </summary>
    public static SampleLifeCycleStatus GetStatus(int code)
    {
        return GetStatusOrDefault((SampleLifeCycleStatusEnum)code);
    }


    [DoNotSerializeToUi]
    public int Code => (int)StatusEnum;

    public SampleLifeCycleStatusEnum StatusEnum { get; }

    /// <summary>
    /// Translated from the untranslated key on every read, so the text follows whatever Literals
    /// returns at that moment.
    /// </summary>
    public string Name => Literals.Instance.GetLiteral(NameUntranslated);

    [DoNotSerializeToUi]
    public string NameUntranslated { get; }

    [DoNotSerializeToUi]
    public Guid ItemOid { get; }

    public bool IsArchivedOrDefault()
    {
        return StatusEnum is SampleLifeCycleStatusEnum.Archived or SampleLifeCycleStatusEnum.Historized;
    }

    /// <summary>
    /// Scans the states returned by GetAllowedTargetStates for the provider's current principal.
    /// Equals here is reference equality.
    /// </summary>
    public bool TransitionAllowed(SampleLifeCycleStatus target, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    {
        foreach (var state in GetAllowedTargetStates(selratiaClaimsPrincipalProvider.ClaimsPrincipal))
        {
            if (state.Equals(target))
            {
                return true;
            }
        }

        return false;
    }

    public SampleLifeCycleStatus[] GetAllowedTargetStates(ClaimsPrincipal principal)
    {
        var allowedStates = new List<SampleLifeCycleStatus>();
        if (principal.HasColibriPermission(Permission.SampleAdminStatus))
        {
            allowedStates.AddRange(AllStates);
        }
        else
        {
            // The cast result is non-null for every instance, because all six statuses have a row
            // in the table.
            allowedStates.AddRange((SampleLifeCycleStatus[])TransitionTable[this]!);
        }

        // Example: a non-admin on Approved gets the candidates Approved, Expired and Archived;
        // without SampleStatusExpired the result is Approved and Archived. The current status is
        // itself dropped if the user lacks its permission.
        var statesByUserPermissions = new List<SampleLifeCycleStatus>();
        foreach (var state in allowedStates)
        {
            if (state.CurrentUserHasPermission(principal))
            {
                statesByUserPermissions.Add(state);
            }
        }

        return statesByUserPermissions.ToArray();
    }

    public bool CurrentUserHasPermission(ClaimsPrincipal principal)
    {
        return principal.HasColibriPermission(permission);
    }

    public override string ToString()
    {
        return Name;
    }

    public static SampleLifeCycleStatus GetStatusOrDefault(SampleLifeCycleStatusEnum? status)
    {
        if (!status.HasValue)
        {
            return Undefined;
        }
        return AllStates.FirstOrDefault(i => i.StatusEnum == status) ?? Undefined;
    }

    public static SampleLifeCycleStatus GetStatusOrDefault(Guid? itemOid)
    {
        if (!itemOid.HasValue)
        {
            return Undefined;
        }
        return AllStates.FirstOrDefault(i => i.ItemOid == itemOid) ?? Undefined;
    }

    public static SampleLifeCycleStatus? GetStatusOrNull(SampleLifeCycleStatusEnum? status)
    {
        if (!status.HasValue)
        {
            return null;
        }
        // An unmatched non-null value still yields Undefined; only a null argument yields null.
        return AllStates.FirstOrDefault(i => i.StatusEnum == status) ?? Undefined;
    }
}
