using System;

namespace Selratia.Domain.Tuples.KMeans
{
   /// <summary>
   /// Class used to store the output data by Prediction.
   /// </summary>
   /// <see href="https://learn.microsoft.com/en-us/dotnet/machine-learning/tutorials/clustering-unsupervised"/>
   public class PredictionData
   {
      /// <summary>
      /// Point coordinates of original standard.
      /// <para>Order: L*, a*, b*</para>
      /// </summary>
      public float[] CoordinatesOfOriginalStandard { get; set; }
      
      /// <summary>
      /// OID of original standard.
      /// </summary>
      public Guid? OidOfOriginalStandard { get; set; }

      /// <summary>
      /// Cluster/Centroid ID predicted by the model.
      /// </summary>
      public uint PredictedCentroidId { get; set; }

      /// <summary>
      /// Coordinates of the centroid predicted to fit the input standard.
      /// </summary>
      /// <remarks>
      /// <para>Coordinate system: L*a*b*</para>
      /// <para>Value order: L*, a*, b*</para></remarks>
      public float[] PredictedCentroidCoordinates { get; set; }

      /// <summary>
      /// Distances between the centroid centroid predicted to fit the input standard and each point in the dataset.
      /// </summary>
      public float[] Distances { get; set; }

      /// <summary>
      /// OID of the standard whose coordinates are closest to the centroid predicted to fit the input standard.
      /// </summary>
      public Guid? OidOfStandardClosestToPredictedCentroid { get; set; }

      /// <summary>
      /// Coordinates of the standard whose coordinates are closest to the centroid predicted to fit the input standard.
      /// </summary>
      /// <remarks>
      /// <para>Coordinate system: L*a*b*</para>
      /// <para>Value order: L*, a*, b*</para></remarks>
      public float[] CoordinatesOfStandardClosestToPredictedCentroid { get; set; }

      /// <summary>
      /// Computes the color difference in L*a*b*-colorspace (DeltaE*ab) between the current and the predicted standard (given its coordinates).
      /// </summary>
      public double? DeltaEOriginalToReplacementStandard {
         // Euclidean Delta E*ab over the first three coordinates, rounded to two decimals.
         get {

            // Missing or empty coordinates give null; arrays shorter than three values but not
            // empty would throw.
            if (CoordinatesOfStandardClosestToPredictedCentroid == null || CoordinatesOfOriginalStandard == null
                || CoordinatesOfStandardClosestToPredictedCentroid.Length == 0 || CoordinatesOfOriginalStandard.Length == 0)
            {
               return null;
            }

            var sum = 0.0;
            for (var i = 0; i < 3; i++)
            {
               // E.g. differences of 3, 4 and 0 give the square root of 25, so 5.00.
               sum += Math.Pow(CoordinatesOfStandardClosestToPredictedCentroid[i] - CoordinatesOfOriginalStandard[i], 2);
            }
            return Math.Round(Math.Sqrt(sum), 2);
         }
      }
   }
}
