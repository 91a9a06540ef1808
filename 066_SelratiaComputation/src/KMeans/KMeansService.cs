/*
 * Clusters colour samples with ML.NET k-means and searches for the smallest cluster count that
 * meets a deltaE limit. Samples become DataPoints holding L, a and b. RunKMeans converts them to
 * ML.NET rows, trains with a fixed seed and predicts them back into PredictionData in input order.
 * It then stamps each prediction with its input's OID by position and with the input point nearest
 * its centroid. Both search methods share one count search and differ only in the check they apply
 * to each clustering.
 */
using System.Collections.ObjectModel;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation.KMeans;
using Selratia.Domain.Tuples.KMeans;
using Microsoft.ML;
using Microsoft.ML.Data;
using Microsoft.ML.Trainers;

namespace Selratia.Computation.KMeans;

/// <summary>
/// Keeps no fields; every call builds its own MLContext, so calls share no training state.
/// </summary>
public class KMeansService : IKMeansService
{
    /// <summary>
    /// For each input data point:
    /// Run KMeans until all data points are closer to the closest centroid than <paramref name="deltaE"/>.
    /// </summary>
    public IReadOnlyCollection<PredictionData> RunKMeansWithSpecifiedDeltaEToVirtualCentroid(
        IReadOnlyCollection<DataPoint> dataPoints,
        double deltaE,
        int maxNumberOfClusters,
        int minNumberOfClusters = 1,
        int stepInNumberOfClusters = 1)
    {
        // The upper bound may not exceed the number of points; the lower bound is not checked
        // here.
        if (maxNumberOfClusters > dataPoints.Count)
        {
            throw new Exception($"The maxNumberOfClusters: {maxNumberOfClusters} cannot be larger than the number of dataPoints: {dataPoints.Count}.");
        }

        bool allAreWithinDeltaE = false;
        // Overwritten on every pass; after the loop it holds the clustering for the last count
        // run, which is the one returned.
        IReadOnlyCollection<PredictionData> lastPredictions = new List<PredictionData>();  // of type IReadOnlyCollection

        int searchMin = minNumberOfClusters;
        int searchMax = maxNumberOfClusters;

        // nc in [minNumberOfClusters, maxNumberOfClusters]

        int nc = searchMin;

        // Doubles up from the lower bound while that stays below the midpoint, then bisects.
        // searchMax drops to each passing count and searchMin rises to each failing one. The loop
        // ends when they meet, right after running the count they meet on.
        do
        {
            lastPredictions = RunKMeans(dataPoints, nc);
            // One prediction per input row is required, because the later position-based OID copy
            // pairs them by index.
            if (dataPoints.Count != lastPredictions.Count)
            {
                throw new Exception($"Number of input data points was {dataPoints.Count} but the number of predictions was {lastPredictions.Count}");
            }
            allAreWithinDeltaE = AreAllWithinDeltaEOfVirtualCentroid(lastPredictions, deltaE);

            // A pass at the current upper bound goes to the else branch, which makes searchMin
            // equal searchMax and ends the loop with that passing clustering kept.
            if (allAreWithinDeltaE && nc != searchMax)
            {
                searchMax = nc;
            }
            else
            {
                searchMin = nc;
            }

            // Example with bounds 1 and 8: 1 fails, giving min(2, 5) = 2; 2 fails, giving min(4,
            // 5) = 4; 4 passes, so searchMax = 4 and the next count is min(4, 3) = 3; 3 fails,
            // giving min(6, 4) = 4; 4 passes at the upper bound and the loop stops with four
            // clusters.
            nc = Math.Min(searchMin * 2, (searchMax + searchMin + 1) / 2);

        } while (searchMin != searchMax);

        // False here means the final count run failed the check, so no passing clustering is
        // available.
        if (!allAreWithinDeltaE)
        {
            throw new Exception($"Could not find clustering of the CIELAB space for deltaE: {deltaE} and maxNumberOfClusters: {maxNumberOfClusters}.");
        }

        return lastPredictions;
    }

    /// <summary>
    /// For each input data point:
    /// Run KMeans until all data points are closer to the closest centroid than <paramref name="deltaE"/>.
    /// </summary>
    public IReadOnlyCollection<PredictionData> RunKMeansWithSpecifiedDeltaEToReplacementStandard(
        IReadOnlyCollection<DataPoint> dataPoints,
        double deltaE,
        int maxNumberOfClusters,
        int minNumberOfClusters = 1,
        int stepInNumberOfClusters = 1)
    {
        if (maxNumberOfClusters > dataPoints.Count)
        {
            throw new Exception($"The maxNumberOfClusters: {maxNumberOfClusters} cannot be larger than the number of dataPoints: {dataPoints.Count}.");
        }

        bool allAreWithinDeltaE = false;
        IReadOnlyCollection<PredictionData> lastPredictions = new List<PredictionData>();  // of type IReadOnlyCollection

        int searchMin = minNumberOfClusters;
        int searchMax = maxNumberOfClusters;

        // nc in [minNumberOfClusters, maxNumberOfClusters]

        int nc = searchMin;

        do
        {
            lastPredictions = RunKMeans(dataPoints, nc);
            if (dataPoints.Count != lastPredictions.Count)
            {
                throw new Exception($"Number of input data points was {dataPoints.Count} but the number of predictions was {lastPredictions.Count}");
            }
            // Passes when every point lies within deltaE of the input point nearest its own
            // centroid, rather than within deltaE of the centroid itself.
            allAreWithinDeltaE = AreAllWithinDeltaEOfReplacementStandard(lastPredictions, deltaE);

            if (allAreWithinDeltaE && nc != searchMax)
            {
                searchMax = nc;
            }
            else
            {
                searchMin = nc;
            }

            // Same doubling-then-bisecting step as in the virtual-centroid search.
            nc = Math.Min(searchMin * 2, (searchMax + searchMin + 1) / 2);

        } while (searchMin != searchMax);

        if (!allAreWithinDeltaE)
        {
            throw new Exception($"Could not find clustering of the CIELAB space for deltaE: {deltaE} and maxNumberOfClusters: {maxNumberOfClusters}.");
        }

        return lastPredictions;
    }

    /// <summary>
    /// Distances holds one score per centroid; the entry at the point's own centroid index is
    /// square-rooted before the comparison, so the check treats it as a squared distance. Empty
    /// input passes.
    /// </summary>
    public bool AreAllWithinDeltaEOfVirtualCentroid(IReadOnlyCollection<PredictionData> predictionDataCollection, double deltaE)
    {
        foreach (var predictionData in predictionDataCollection)
        {
            if (Math.Sqrt(predictionData.Distances[(int)predictionData.PredictedCentroidId]) > deltaE)
            {
                return false;
            }
        }
        return true;
    }

    public bool AreAllWithinDeltaEOfReplacementStandard(IReadOnlyCollection<PredictionData> predictionDataCollection, double deltaE)
    {
        // Null input is rejected here, unlike in the virtual-centroid check; empty input passes.
        if (predictionDataCollection == null)
        {
            throw new ArgumentNullException(nameof(predictionDataCollection));
        }

        foreach (var predictionData in predictionDataCollection)
        {
            double sum = 0.0;
            // Only the first three coordinates, L, a and b, enter the distance.
            int n = 3;
            for (int i = 0; i < n; i++)
            {
                // For example, (50, 0, 0) against (52, 1, 2) sums 4 + 1 + 4 = 9, a distance of 3.
                sum += Math.Pow(predictionData.CoordinatesOfStandardClosestToPredictedCentroid[i] - predictionData.CoordinatesOfOriginalStandard[i], 2);
            }
            if (Math.Sqrt(sum) > deltaE)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Performs KMeans clustering of the input data points using ML.net library.
    /// </summary>
    public IReadOnlyCollection<PredictionData> RunKMeans(
        IReadOnlyCollection<DataPoint> dataPoints,
        int numberOfClusters)
    {
        // Convert domain data to KMeans-library types
        var dataPointsInternal = ConvertFromDataPointsToDataPointsInternal(dataPoints);

        // Compute KMeans clustering result
        // Notes: there are other defaults parameters, see:
        // https://docs.microsoft.com/en-us/dotnet/machine-learning/how-to-guides/how-to-choose-a-machine-learning-algorithm
        var mlDotNetContext = new MLContext(seed: 0);
        // The loaded data view keeps the order of the converted rows, which follows the input
        // collection.
        var predictionDataCollection = RunKMeans(
            mlDotNetContext.Data.LoadFromEnumerable(dataPointsInternal),
            numberOfClusters,
            mlDotNetContext);

        // Convert computed KMeans clustering result to domain
        CopyOidOfOriginalStandardsFromInputDataPointsToPredictions(dataPoints, predictionDataCollection);   // this line seems obsolete, but keeps OIDs if sample order to getInput and predictions are reorganized
        FindNearestStandardToCentroid(dataPoints, predictionDataCollection);

        return predictionDataCollection;
    }

    /// <summary>
    /// For each prediction, scans every input point for the smallest Euclidean distance to that
    /// prediction's centroid, so cost grows with predictions times points. The strict comparison
    /// keeps the first point on ties.
    /// </summary>
    private static void FindNearestStandardToCentroid(IReadOnlyCollection<DataPoint> dataPoints, IReadOnlyCollection<PredictionData> predictionDataCollection)
    {
        foreach (var predictionData in predictionDataCollection)
        {
            double minDistance = double.MaxValue;
            foreach (var dataPoint in dataPoints)
            {
                double distance = 0;
                for (int i = 0; i < predictionData.PredictedCentroidCoordinates.Length; i++)
                {

                    distance += (predictionData.PredictedCentroidCoordinates[i] - dataPoint.Features[i]) * (predictionData.PredictedCentroidCoordinates[i] - dataPoint.Features[i]);
                }
                // The square root changes only the value compared, not which point is nearest.
                double distanceSq = Math.Sqrt(distance);
                if (distanceSq < minDistance)
                {
                    minDistance = distanceSq;

                    predictionData.OidOfStandardClosestToPredictedCentroid = dataPoint.SampleOid;
                    // Assigns the input's Features array itself, so the prediction and the data
                    // point share one array.
                    predictionData.CoordinatesOfStandardClosestToPredictedCentroid = dataPoint.Features;
                }
            }
        }
    }

    /// <summary>
    /// Pairs predictions and inputs by position, so it relies on the predictions staying in input
    /// order.
    /// </summary>
    private static void CopyOidOfOriginalStandardsFromInputDataPointsToPredictions(IReadOnlyCollection<DataPoint> dataPoints, IReadOnlyCollection<PredictionData> predictionDataCollection)
    {
        for (int i = 0; i < predictionDataCollection.Count; i++)
        {
            predictionDataCollection.ElementAt(i).OidOfOriginalStandard = dataPoints.ElementAt(i).SampleOid;
        }
    }

    /// <summary>
    /// Each row reuses the domain point's Features array rather than copying it.
    /// </summary>
    private static List<DataPointInternal> ConvertFromDataPointsToDataPointsInternal(IReadOnlyCollection<DataPoint> dataPoints)
    {
        var dataPointsInternal = new List<DataPointInternal>();
        foreach (var dataPoint in dataPoints)
        {
            dataPointsInternal.Add(new DataPointInternal
            {
                Features = dataPoint.Features
            });
        }
        return dataPointsInternal;
    }

    private static IReadOnlyCollection<PredictionData> RunKMeans(IDataView dataView, int numberOfClusters, MLContext mlContext)
    {
        // Fixed k-means settings: k-means++ seeding, a one-millionth convergence tolerance and a
        // single training thread.
        var options = new KMeansTrainer.Options
        {
            NumberOfClusters = numberOfClusters,
            OptimizationTolerance = (float)1E-6,
            NumberOfThreads = 1,
            InitializationAlgorithm = KMeansTrainer.InitializationAlgorithm.KMeansPlusPlus
        };

        var clusteringModel = mlContext.Clustering.Trainers
            .KMeans(options)
            .Fit(dataView);

        var centroids = new VBuffer<float>[numberOfClusters];
        // Reads the trained centroids and their count; any count other than the requested one is
        // treated as an error.
        clusteringModel.Model.GetClusterCentroids(ref centroids, out int k);
        if (k != numberOfClusters)
        {
            throw new Exception($"The specified number of clusters is {numberOfClusters} but the number of centroids is {k}");
        }
        // Maps one input row to its cluster label and its per-centroid scores.
        var prediction = mlContext.Model.CreatePredictionEngine<DataPointInternal, Prediction>(clusteringModel);      // default output schema is prediction type
        // Reads the rows back from the same data view, with a new object per row, so the
        // predictions follow input order.
        return GetPredictionData(mlContext.Data.CreateEnumerable<DataPointInternal>(dataView, false), prediction, centroids);  // returns a type from dataView
    }

    private static IReadOnlyCollection<PredictionData> GetPredictionData(IEnumerable<DataPointInternal> dataPoints, PredictionEngineBase<DataPointInternal, Prediction> predictor, VBuffer<float>[] centroids)
    {
        var predictionDataCollection = new List<PredictionData>();
        foreach (var dataPoint in dataPoints)
        {
            var prediction = predictor.Predict(dataPoint);

            // ML.NET cluster labels are one-based keys in which zero means missing, so a zero
            // cannot be mapped to a centroid.
            if (prediction.PredictedClusterId == 0)
            {
                throw new Exception("PredictedClusterId should start with 1.");
            }

            // Converts to a zero-based index, for example label 3 becomes 2, which indexes both
            // the centroid array and Distances.
            uint predictedCentroidId = prediction.PredictedClusterId - 1;               // indexes for clusters (centroids/virtual centroids) starts at 1, but the array at 0
            // The centroid values are copied into a fresh array, while Distances and Features keep
            // the arrays that the engine and the row supplied.
            var predictionData = new PredictionData
            {
                PredictedCentroidId = predictedCentroidId,
                PredictedCentroidCoordinates = centroids[predictedCentroidId].GetValues().ToArray(),
                Distances = prediction.Distances,
                CoordinatesOfOriginalStandard = dataPoint.Features
            };

            predictionDataCollection.Add(predictionData);
        }
        return predictionDataCollection;
    }

    /// <summary>
    /// Builds one DataPoint per sample, in input order, from L, a and b; a null component counts as
    /// 0 instead of dropping the sample.
    /// </summary>
    public IReadOnlyCollection<DataPoint> GetInputDataFromAbstractSamples(IReadOnlyCollection<AbstractSample> abstractSamples)
    {
        IList<DataPoint> dataPointCollection = new List<DataPoint>();
        foreach (var abstractSample in abstractSamples)
        {
            dataPointCollection.Add(
                new DataPoint()
                {
                    Features = new float[]
                    {
                        (float)(abstractSample.L ?? 0),
                        (float)(abstractSample.a ?? 0),
                        (float)(abstractSample.b ?? 0),
                    },
                    SampleOid = abstractSample.Oid
                });
        }

        // Collection wraps the list without copying it and exposes it as IReadOnlyCollection.
        return new Collection<DataPoint>(dataPointCollection);
    }

}   // class KMeansService
