/*
 * Immutable record of one brand permission: the permission's Oid, its enum kind, and whether it is
 * assigned, all fixed at construction.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandPermissionDpo : IBrandPermissionDto
{
    public Guid Oid { get; }
    public bool Assigned { get; }
    public BrandPermissionEnum BrandPermissionEnum { get; }

    public BrandPermissionDpo(Guid oid, bool assigned, BrandPermissionEnum brandPermissionEnum)
    {
        Oid = oid;
        Assigned = assigned;
        BrandPermissionEnum = brandPermissionEnum;
    }
}
