/*
 * Rebuilds the additional limit values of shade-information job measurements from their stored
 * blobs. For each such measurement, the limits of all its evaluations are gathered and processed
 * in parallel. Each blob is used as JSON text or decompressed first, then deserialized into a
 * tracking collection of JobLimitValue.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class LoadTargetJobMeasurementLimitValueHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurement
    {
        private readonly ISerializationService serializationService;
        private readonly IStreamCompressor streamCompressor;

        public LoadTargetJobMeasurementLimitValueHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
        {
            this.serializationService = serializationService;
            this.streamCompressor = streamCompressor;
        }

        protected override void DoWork(IList<TEntity> entities)
        {
            foreach (var jobMeasurement in entities)
            {
                // Other classifications, and measurements without evaluations, are left untouched.
                if (jobMeasurement.Classification == MeasurementClassification.SHADE_INFORMATION && jobMeasurement.JobMeasurementEvaluations != null)
                {
                    // Evaluations with null Limits are skipped, and ToList fixes the set before
                    // the parallel loop starts.
                    Parallel.ForEach(jobMeasurement.JobMeasurementEvaluations.Where(i => i.Limits != null)
                    .SelectMany(i => i.Limits).ToList(), (limit) =>
                    {
                        string? jsonString = ((AbstractJobLimit)limit).AdditionalLimitValuesBlob;

                        // A null or empty blob leaves AdditionalLimitValues unchanged.
                        if (string.IsNullOrEmpty(jsonString))
                        {
                            return;
                        }

                        // Text whose trimmed form contains an opening brace, or that contains an
                        // empty array, is treated as plain JSON. Anything else, such as a
                        // compressed string, goes through DeCompress first.
                        var tmp = jsonString.TrimStart().Contains("{") || jsonString.Contains("[]")
                        ? jsonString
                        : streamCompressor.DeCompress(jsonString);

                        ((AbstractJobLimit)limit).AdditionalLimitValues = serializationService
                                .Deserialize<ManualTrackingCollection<JobLimitValue>>(tmp,
                                SerializationContext.BlobDeblob);
                    });
                }
            }
        }
    }
}
