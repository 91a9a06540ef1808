/*
 * ML.NET output row: the one-based cluster label and the per-centroid scores.
 */
using Microsoft.ML.Data;

namespace Selratia.Computation.KMeans;

public class Prediction
{
    [ColumnName("PredictedLabel")]
    public uint PredictedClusterId { get; set; }

    [ColumnName("Score")]
    public float[] Distances { get; set; } = default!;
}
