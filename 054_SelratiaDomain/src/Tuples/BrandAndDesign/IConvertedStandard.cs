/*
 * Holds only the oid of a standard listed under a converted SKU.
 */
using System;

namespace Selratia.Domain.Tuples.BrandAndDesign;

public interface IConvertedStandard
{
    Guid StandardOid { get; }
}
