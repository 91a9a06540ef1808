/*
 * Turns read-only spectrometer messages into domain samples. Each message's spectral value sets,
 * condition and optional extension readings are mapped onto one measurement, which is wrapped in a
 * new real sample stamped with the current UTC time. ConvertToAbstractSamples applies the
 * single-message conversion to each message in collection order. The injected factories build the
 * spectrum condition, the measurement, its extension and the sample, while the UTC service and app
 * type only shape the time-based text stored on the sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2.Ext;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2.MeasurementTypes;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Services.SpectroAbstraction;

public class ReadOnlySpectroMessageConverter : IReadOnlySpectroMessageConverter
{
  private readonly IAppType appType;
  private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;

  private readonly IMeasurementExtFactory measurementExtFactory;

  private readonly ISampleFactory sampleFactory;

  private readonly ISpectrumConditionFactory spectrumConditionFactory;

  private readonly IUtcService utcService;

  public ReadOnlySpectroMessageConverter(IAppType appType,
    IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory, IMeasurementExtFactory measurementExtFactory,
    ISampleFactory sampleFactory, ISpectrumConditionFactory spectrumConditionFactory, IUtcService utcService)
  {
    this.appType = appType;
    this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
    this.measurementExtFactory = measurementExtFactory;
    this.sampleFactory = sampleFactory;
    this.spectrumConditionFactory = spectrumConditionFactory;
    this.utcService = utcService;
  }

  public AbstractSample ConvertToAbstractSample(IReadOnlySpectroMessage readOnlySpectroMessage)
  {
    Check.ArgumentNullCheck(readOnlySpectroMessage, nameof(readOnlySpectroMessage),
      nameof(ConvertToAbstractSample));
    var condition = readOnlySpectroMessage.Condition;
    // Get the spectral values (Same ordering as sampleValueSets param)
    var sampleValueSets = new List<double[]>();
    // Single data adds one value set; SciSce data adds the Sci set at index 0, then the Sce set at
    // index 1. Any other type throws before anything is built.
    switch (readOnlySpectroMessage.Data.TypeEnum)
    {
      case SpectroDataEnum.Single:
        sampleValueSets.Add(((ReadOnlySpectroSingle)readOnlySpectroMessage.Data).SpectralData.ToArray());
        break;
      case SpectroDataEnum.SciSce:
        sampleValueSets.Add(((ReadOnlySpectroSciSce)readOnlySpectroMessage.Data).SciSpectralData.ToArray());
        sampleValueSets.Add(((ReadOnlySpectroSciSce)readOnlySpectroMessage.Data).SceSpectralData.ToArray());
        break;
      default:
        throw new ArgumentOutOfRangeException(nameof(readOnlySpectroMessage.Data.TypeEnum), readOnlySpectroMessage.Data.TypeEnum,
          "Unknown SpectroMessage type.");
    }

    // These stay null unless the extended data is a measurement extension, so a message without
    // one produces a measurement with no gloss, temperatures or humidity.
    double? glossValue = null;
    Temperature? surfaceTemperature = null;
    Temperature? ambientTemperature = null;
    double? ambientHumidity = null;

    if (readOnlySpectroMessage.ExtendedData is ReadOnlySpectroMeasurementDataExtension measurementExtension)
    {
      glossValue = measurementExtension.GlossMeasurement;
      surfaceTemperature = measurementExtension.SurfaceTemperature;
      ambientTemperature = measurementExtension.AmbientTemperature;
      ambientHumidity = measurementExtension.Humidity;
    }

    // The format is chosen from the length of the first value set only; in the SciSce case the Sce
    // set's length is not consulted.
    var spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(sampleValueSets[0].Length);
    var spectrumCondition = spectrumConditionFactory.Create(spectrumFormat,
      condition.SpecularGeometry, SpectrumOriginType.Measured, condition.FromIdOrDefault(),
      condition.SerialNumber, condition.Aperture, condition.Cutoff,
      SpectroBandpassCorrectedStateExtensions.ConvertToSpectrometer(condition.BandpassCorrected));

    // One timestamp is captured and reused for the measurement, the sample's creation and
    // modification dates, and the memo text, so all of them agree.
    var measurementUtcDateTime = DateTime.UtcNow;
    var measurement = ifrxImporterMeasurementFactory.Create(spectrumCondition, sampleValueSets,
      null, measurementUtcDateTime);
    // Temperatures are converted to their database format only when present; a missing reading
    // stays null.
    measurement.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();
    measurement.UnitTemperature = ambientTemperature?.GetValueInDbFormat();
    measurement.Humidity = ambientHumidity;
    // An extension record is created only when gloss was reported, and every other extension field
    // in it is left null.
    if (glossValue != null)
    {
      measurement.MeasurementExt = measurementExtFactory.Create(
        graininess: null, coarseness: null, diffuseCoarseness: null, flop: null,
        sparkleGrade15: null, sparkleGrade45: null, sparkleGrade75: null,
        sparkleArea15: null, sparkleArea45: null, sparkleArea75: null,
        sparkleInt15: null, sparkleInt45: null, sparkleInt75: null,
        lorvenex15: null, lorvenex45: null, lorvenex75: null, glint25: null, glint75: null,
        gloss: glossValue,
        brillianceIndex: null);
    }

    // The stored dates stay in UTC, while the memo uses the time adjusted by the UTC service for
    // this app type, formatted as year-month-day, an underscore, then 24-hour time with colons.
    var measurementDateTime = utcService.GetAdjustedDateTime(measurementUtcDateTime, appType);
    var sampleName = $"{measurementDateTime:yyyy-MM-dd_HH:mm:ss}";

    // The time-based name is placed in the memo while name stays empty.
    return sampleFactory.Create(sampleType: Domain.Constants.SAMPLE_TYPE.Real, myId: "", name: "", memo: sampleName,
      creationDate: measurementUtcDateTime, modificationDate: measurementUtcDateTime,
      status: Domain.Constants.SampleLifeCycleStatus.Undefined, measurements: new List<Measurement> { measurement },
      substrate: null, colorimetrySampleType: null, solidRecipes: null,
      breakdowns: null, thickness: null, viscosity: null, topcoat: null, titer: null, contact: null,
      selectedCalibration: null, batchAmount: null, metallic: null, concentration: null, renderCorrection: null,
      formulationType: null, manuallyChanged: null, samplingAmount: null, contrast: null, blobSample: null, customProperties: null);
  }

  /// <summary>
  /// Messages are converted one by one in enumeration order; an exception on any message ends the
  /// call without returning a partial list, and an empty collection yields an empty list.
  /// </summary>
  public IList<AbstractSample> ConvertToAbstractSamples(
    IReadOnlyCollection<IReadOnlySpectroMessage> readOnlySpectroMessages)
  {
    Check.ArgumentNullCheck(readOnlySpectroMessages, nameof(readOnlySpectroMessages),
      nameof(ConvertToAbstractSamples));
    var samples = new List<AbstractSample>();
    foreach (var spectroMessage in readOnlySpectroMessages)
    {
      var abstractSample = ConvertToAbstractSample(spectroMessage);
      samples.Add(abstractSample);
    }

    return samples;
  }
}
