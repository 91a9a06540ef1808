/*
 * SKU snapshot with the same identity and status fields as a brand but no folder oid. It adds
 * read-only collections of images and standards; each image carries its own standard-to-point
 * mappings.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples.BrandAndDesign;

public interface IConvertedSku
{
    Guid Oid { get; }
    string Name { get; }
    string Id { get; }
    string Description { get; }
    BrandLifeCycleStatus Status { get; }
    IReadOnlyDictionary<string, string> Properties { get; }
    IReadOnlyCollection<IConvertedImage> Images { get; }
    IReadOnlyCollection<IConvertedStandard> Standards { get; }
}
