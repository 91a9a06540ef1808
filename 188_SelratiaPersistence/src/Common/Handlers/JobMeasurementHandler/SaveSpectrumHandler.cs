/*
 * Encrypts the spectral arrays of every evaluation of every job measurement into string blobs.
 * DoWork flattens the evaluations of all entities into one list and hands them to
 * Parallel.ForEach, capped by the degree of parallelism from the options provider. Within each
 * evaluation, SpectralData and OverblackSpectralData are encrypted separately, and failures are
 * logged rather than thrown.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;

public class SaveSpectrumHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurement
{
  #region Members

  private readonly ISpectrumEncrypter encrypter;

  private readonly IColibriLoggerSingleton logger;

  /// <summary>
  /// This instance is shared by all calls, and its parallelism limit is set once in the
  /// constructor.
  /// </summary>
  private readonly ParallelOptions parallelOptions = new ParallelOptions();

  #endregion

  #region Constructors

  public SaveSpectrumHandler(ISpectrumEncrypter encrypter, IParallelOptionsProvider parallelOptionsProvider, IColibriLoggerSingleton logger)
  {
    this.encrypter = encrypter;
    this.logger = logger;
    parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
  }

  #endregion

  #region Methods

  protected override void DoWork(IList<TEntity> entities)
  {
    List<JobMeasurementEvaluation> jobMeasurementEvaluations = [];

    // Null entities and null evaluation collections both yield null here and are skipped in the
    // loop below.
    var manualTrackingCollections = entities.Select(rm => rm?.JobMeasurementEvaluations);

    foreach (ManualTrackingCollection<JobMeasurementEvaluation>? manualTrackingCollection in
             manualTrackingCollections)
    {
      if (manualTrackingCollection is not null)
      {
        jobMeasurementEvaluations.AddRange(manualTrackingCollection);
      }
    }

    // Each call writes only to the blob fields of its own evaluation, while the encrypter and
    // logger are shared across threads.
    Parallel.ForEach(jobMeasurementEvaluations, parallelOptions, BlobSpectrum);
  }

  private void BlobSpectrum(JobMeasurementEvaluation jobMeasurementEvaluation)
  {

    // The two spectra have separate try blocks, so a failure on one still lets the other be
    // encrypted. A failed spectrum keeps its previous blob value.
    try
    {
      if (jobMeasurementEvaluation.SpectralData is not null)
      {
        jobMeasurementEvaluation.SpectralDataEncryptedBlob = encrypter.SpectrumArrayToString(jobMeasurementEvaluation.SpectralData);
      }
    }
    catch (Exception ex)
    {
      logger.Error("BlobSpectrum OverwhiteSpectrum failed.", ex);
    }

    try
    {
      if (jobMeasurementEvaluation.OverblackSpectralData is not null)
      {
        jobMeasurementEvaluation.OverblackSpectralDataEncryptedBlob = encrypter.SpectrumArrayToString(jobMeasurementEvaluation.OverblackSpectralData);
      }
    }
    catch (Exception ex)
    {
      logger.Error("BlobSpectrum OverblackSpectrum failed.", ex);
    }
  }

  #endregion
}
