/*
 * Translates lifecycle states between Status values and BrandLifeCycleStatus objects, in both
 * directions, through two fixed tables. Going to Status, null or unmapped input falls back to
 * Development. Going the other way, a Status is turned into its name and looked up as a string, so
 * anything other than Development, Approved and Archived becomes BrandLifeCycleStatus.Undefined.
 */
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.Domain.Constants;

public static class BrandAndDesignLifeCycleStatus
{
    private static readonly Dictionary<string, BrandLifeCycleStatus>
        BrandAndDesignToColibri =
            new()
            {
                { Status.Development.ToString(), BrandLifeCycleStatus.Development },
                { Status.Approved.ToString(), BrandLifeCycleStatus.Approved },
                { Status.Archived.ToString(), BrandLifeCycleStatus.Archived }
            };

    private static readonly Dictionary<BrandLifeCycleStatusEnum, Status> ColibriToBrandAndDesign =
        new()
        {
            { BrandLifeCycleStatusEnum.Development, Status.Development },
            { BrandLifeCycleStatusEnum.Approved, Status.Approved },
            { BrandLifeCycleStatusEnum.Archived, Status.Archived },
            { BrandLifeCycleStatusEnum.Undefined, Status.Development }
        };

    public static Status Map(BrandLifeCycleStatus status)
    {
        // A null status is treated as Undefined, which the table also sends to Development, so
        // both give Status.Development.
        return ColibriToBrandAndDesign.TryGetValue(
            status?.StatusEnum ?? BrandLifeCycleStatusEnum.Undefined,
            out var mimeType)
            ? mimeType
            : Status.Development;
    }

    public static BrandLifeCycleStatus Map(Status status)
    {
        return Map(status.ToString());
    }

    public static BrandLifeCycleStatus Map(string status)
    {
        // Null is swapped for an empty string because a null key would make TryGetValue throw.
        // Keys compare exactly and case-sensitively, so "approved" gives Undefined.
        return BrandAndDesignToColibri.TryGetValue(
            status ?? "",
            out var mimeType)
            ? mimeType
            : BrandLifeCycleStatus.Undefined;
    }
}
