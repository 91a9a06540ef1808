/*
 * Declares k-means clustering of data points into prediction data, either for a fixed cluster
 * count or by searching cluster counts against a delta E limit. It also declares checks against
 * that limit and conversion of abstract samples into data points.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Tuples.KMeans;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation.KMeans;

public interface IKMeansService
{
    IReadOnlyCollection<PredictionData> RunKMeans(IReadOnlyCollection<DataPoint> dataPoints, int numberOfClusters);
    /// <summary>
    /// By default the search starts at one cluster and steps by one up to maxNumberOfClusters. For
    /// example, max 4 tries 1, 2, 3 and 4.
    /// </summary>
    IReadOnlyCollection<PredictionData> RunKMeansWithSpecifiedDeltaEToVirtualCentroid(IReadOnlyCollection<DataPoint> dataPoints, double deltaE,
        int maxNumberOfClusters, int minNumberOfClusters = 1, int stepInNumberOfClusters = 1);
    IReadOnlyCollection<PredictionData> RunKMeansWithSpecifiedDeltaEToReplacementStandard(IReadOnlyCollection<DataPoint> dataPoints, double deltaE,
        int maxNumberOfClusters, int minNumberOfClusters = 1, int stepInNumberOfClusters = 1);
    /// <summary>
    /// The two checks mirror the two search variants, one measuring to a virtual centroid and the
    /// other to a replacement standard.
    /// </summary>
    bool AreAllWithinDeltaEOfVirtualCentroid(IReadOnlyCollection<PredictionData> predictionData, double deltaE);
    bool AreAllWithinDeltaEOfReplacementStandard(IReadOnlyCollection<PredictionData> predictionData, double deltaE);
    IReadOnlyCollection<DataPoint> GetInputDataFromAbstractSamples(IReadOnlyCollection<AbstractSample> abstractSamples);
}
