/*
 * Labeled point at X and Y doubles, with a sort order and its own oid.
 */
using System;

namespace Selratia.Domain.Tuples.BrandAndDesign;

public interface IConvertedMeasurementPoint
{
    double X { get; }
    double Y { get; }
    string Label { get; }
    string FullName { get; }
    int SortOrder { get; }
    Guid Oid { get; }
}
