/*
 * Restores the spectral arrays of every evaluation in a batch of job measurements. DoWork flattens
 * the evaluations of all measurements into one list and decodes them in parallel, with the degree
 * of parallelism read once in the constructor. The overwhite and overblack blobs of an evaluation
 * are decoded independently, and errors are logged rather than thrown.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class LoadSpectrumHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurement
    {
        private readonly ISpectrumEncrypter encrypter;
        private readonly IColibriLoggerSingleton logger;
        /// <summary>
        /// Shared by every DoWork call; only MaxDegreeOfParallelism is set on it.
        /// </summary>
        private readonly ParallelOptions parallelOptions = new ParallelOptions();

        public LoadSpectrumHandler(ISpectrumEncrypter encrypter, IParallelOptionsProvider parallelOptionsProvider, IColibriLoggerSingleton logger)
        {
            this.encrypter = encrypter;
            this.logger = logger;
            parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        }

        protected override void DoWork(IList<TEntity> entities)
        {
            var jobMeasurementEvaluationList = new List<JobMeasurementEvaluation>();
            // The null-conditional operator maps a null measurement to a null collection, and the
            // loop below skips those the same way as measurements without evaluations.
            var jobMeasurementEvaluations = entities.Select(rm => rm?.JobMeasurementEvaluations);

            foreach (var evaluations in jobMeasurementEvaluations)
            {
                if (evaluations != null)
                {
                    jobMeasurementEvaluationList.AddRange(evaluations);
                }
            }

            // Parallel.ForEach returns only after every evaluation is processed, and each call
            // writes only to its own evaluation object.
            Parallel.ForEach(jobMeasurementEvaluationList, parallelOptions, DeblobSpectrum);
        }

        private void DeblobSpectrum(JobMeasurementEvaluation jobMeasurementEvaluation)
        {
            // Separate try blocks keep a bad overwhite blob from blocking the overblack decode. On
            // failure the target array keeps its previous value.
            try
            {
                if (jobMeasurementEvaluation.SpectralDataEncryptedBlob != null)
                {
                    jobMeasurementEvaluation.SpectralData =
                    encrypter.SpectrumStringToArray(jobMeasurementEvaluation.SpectralDataEncryptedBlob);
                }
            }
            catch (Exception ex)
            {
                logger.Error("DeblobSpectrum OverwhiteSpectrum failed.", ex);
            }

            try
            {
                if (jobMeasurementEvaluation.OverblackSpectralDataEncryptedBlob != null)
                {
                    jobMeasurementEvaluation.OverblackSpectralData =
                    encrypter.SpectrumStringToArray(jobMeasurementEvaluation.OverblackSpectralDataEncryptedBlob);
                }
            }
            catch (Exception ex)
            {
                logger.Error("DeblobSpectrum OverblackSpectrum failed.", ex);
            }
        }
    }
}
