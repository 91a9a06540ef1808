/*
 * Immutable pairing of a permission id, a flag for whether it is assigned and its
 * BrandPermissionEnum value, each set once in the constructor.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class BrandPermissionDto : IBrandPermissionDto
{
    public BrandPermissionDto(Guid oid, bool assigned, BrandPermissionEnum brandPermissionEnum)
    {
        Oid = oid;
        Assigned = assigned;
        BrandPermissionEnum = brandPermissionEnum;
    }

    public Guid Oid { get; }
    public bool Assigned { get; }
    public BrandPermissionEnum BrandPermissionEnum { get; }
}
