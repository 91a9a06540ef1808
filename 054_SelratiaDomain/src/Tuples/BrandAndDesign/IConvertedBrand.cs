/*
 * Brand snapshot with identity, lifecycle status, owning folder oid, read-only string properties
 * and its SKUs. Each SKU nests its own images and standards.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples.BrandAndDesign;

public interface IConvertedBrand
{
    Guid Oid { get; }
    string Name { get; }
    string Id { get; }
    string Description { get; }
    BrandLifeCycleStatus Status { get; }
    Guid FolderOid { get; }
    IReadOnlyDictionary<string, string> Properties { get; }
    IReadOnlyCollection<IConvertedSku> Skus { get; }
}
