/*
 * ML.NET input row carrying one point's three float features.
 */
using Microsoft.ML.Data;

namespace Selratia.Computation.KMeans;

public class DataPointInternal
{
    [LoadColumn(0, 2), VectorType(3)]
    public float[]? Features { get; set; }
}
