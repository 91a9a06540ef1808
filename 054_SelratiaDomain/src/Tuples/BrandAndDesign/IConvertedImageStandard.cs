/*
 * Links one standard oid to a read-only collection of positioned measurement points.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Tuples.BrandAndDesign;

public interface IConvertedImageStandard
{
    Guid StandardOid { get; }
    IReadOnlyCollection<IConvertedMeasurementPoint> Points { get; }
}
