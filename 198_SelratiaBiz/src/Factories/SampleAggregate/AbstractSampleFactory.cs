/*
 * Fills an AbstractSample from one of three sources (a job measurement, a substrate or another
 * sample) by sending every Copy overload through Set. Set writes the header fields, attaches the
 * measurements and supplies a default blob sample when none is given. It also derives the L, a, b,
 * C, h values and the color preview from the first measurement, and copies the custom properties.
 * The job-measurement path builds a single Measurement: it creates a spectrum condition from the
 * job data, converts the over-white and over-black spectra to that condition's format, hands both
 * to the importer factory, then adds temperatures and optional gloss. Set adds measurements and
 * custom properties to what the target already holds rather than replacing them.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Factories.SampleAggregate;

public class AbstractSampleFactory : IAbstractSampleFactory
{
    private readonly ISpectrumHelper spectrumHelper;
    
    private readonly INewMeasurementFactory measurementFactory;
    
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    
    private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
    
    private readonly IMeasurementExtFactory measurementExtFactory;
    
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    
    private readonly IColibriStatusPoco colibriStatusPoco;

    public AbstractSampleFactory(
        INewMeasurementFactory measurementFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        ISpectrumHelper spectrumHelper,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
        IMeasurementExtFactory measurementExtFactory,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColibriStatusPoco colibriStatusPoco
        )
    {
        this.measurementFactory = measurementFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.spectrumHelper = spectrumHelper;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.measurementExtFactory = measurementExtFactory;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colibriStatusPoco = colibriStatusPoco;
    }
    /// <summary>
    /// Builds one Measurement from the job data and passes it to Set, which uses the job Id as MyId
    /// and the color standard's name, or the job's own name when there is no standard. Throws
    /// InvalidOperationException when the job has no AbstractJobMeasurementData.
    /// </summary>
    public void Copy(AbstractSample newSample, JobMeasurement jobMeasurement, AmountTypeEnum amountTypeEnum)
    {
        Check.NullCheck(newSample, nameof(newSample), nameof(Copy));
        Check.NullCheck(jobMeasurement, nameof(jobMeasurement), nameof(Copy));

        var sampleType = SampleType.FromMeasurementClassificationOrDefault(jobMeasurement.Classification);
        
        var creationDate = jobMeasurement.CreationDate;
        // A missing modification date falls back to the creation date, so the sample always gets
        // one.
        var modificationDate = jobMeasurement.ModificationDate ?? creationDate;
        var data = jobMeasurement.GetDataAs<AbstractJobMeasurementData>();
        
        if (data == null)
        {
            throw new InvalidOperationException($"Cannot create sample, there is no '{nameof(AbstractJobMeasurementData)}' available for JobMeasurement ({jobMeasurement.Oid}).");
        }
        
        // The condition is created first because its spectrum format drives the conversion of both
        // spectrum lists below.
        var condition = spectrumConditionFactory.Create(data);
    
        // GetConvertedSpectra replaces the entries of the list returned by the data object and
        // hands back that same list.
        var spectraOverwhite = GetConvertedSpectra(data.GetOnlyOverwhiteSpectra(), condition);
        var spectraOverblack = GetConvertedSpectra(data.GetOnlyOverblackSpectra(), condition);

        Measurement measurement = ifrxImporterMeasurementFactory.Create(condition, spectraOverwhite, spectraOverblack, null);

        // Copy the temperate to the sample
        measurement.SurfaceTemperature = data.SurfaceTemperature;
        measurement.UnitTemperature = data.AmbientTemperature;

        // Create measurement ext for gloss data
        var gloss = (data as JobMeasurementDataSingle)?.Gloss ?? (data as JobMeasurementDataSciSce)?.Gloss;
        if (gloss != null)
        {
            // Every other extension value is passed as null, so only gloss is set.
            measurement.MeasurementExt = measurementExtFactory.Create(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, gloss: gloss, brillianceIndex: null);
        }

        // Contrast, blob sample and custom properties are null here, so Set creates the default
        // D65 / 10° blob and copies no custom properties. The life-cycle status is always
        // Undefined.
        Set(newSample, sampleType, jobMeasurement.Id.ToString(), jobMeasurement.ColorStandard?.Name ?? jobMeasurement.Name, jobMeasurement.Memo, creationDate, modificationDate, SampleLifeCycleStatus.Undefined, new [] { measurement }, null, null, null);
        // Set has just computed a ColorPreview from the measurement; this line overwrites it with
        // the job's stored preview, so it must stay after Set.
        newSample.ColorPreview = jobMeasurement.ColorPreview;
    }

    /// <summary>
    /// The sample type is always Unspecified. The substrate's own Measurement objects are handed to
    /// Set rather than copies made through the measurement factory.
    /// </summary>
    public void Copy(AbstractSample abstractSample, Substrate substrate, COLORIMETRY_SAMPLE_TYPE colorimetrySampleType)
        => Set(
            abstractSample, 
            SAMPLE_TYPE.Unspecified,
            substrate.MyId, 
            substrate.Name, 
            substrate.Memo,
            substrate.CreationDate,
            substrate.ModificationDate ?? substrate.CreationDate,
            substrate.SampleLifeCycleStatus,
            substrate.Measurements,
            substrate.Contrast,
            substrate.BlobSample,
            substrate.CustomProperties
        );
    
    /// <summary>
    /// Each measurement is copied through the measurement factory before Set. The blob sample is
    /// passed on as the same object, while Set makes a new DomainCustomProperty for each custom
    /// property.
    /// </summary>
    public void Copy(AbstractSample newSample, AbstractSample originalSample)
    {
        Check.ArgumentNullCheck(originalSample, nameof(originalSample), nameof(Copy));
        Check.ArgumentNullCheck(newSample, nameof(newSample), nameof(Copy));
        
        IList<Measurement> copiedMeasurements = new List<Measurement>();

        foreach (var measurement in originalSample.Measurements)
        {
            copiedMeasurements.Add(measurementFactory.Copy(measurement));
        }

        Set(
            newSample, 
            originalSample.GetSampleType(), 
            originalSample.MyId, 
            originalSample.Name,
            originalSample.Memo, 
            originalSample.CreationDate,
            originalSample.ModificationDate ?? originalSample.CreationDate,
            originalSample.SampleLifeCycleStatus,
            copiedMeasurements, 
            originalSample.Contrast,
            originalSample.BlobSample,
            originalSample.CustomProperties
        );
    }

    /// <summary>
    /// Writes all header fields onto the target. A null blob sample is replaced by the default from
    /// CreateBlobSample, and custom properties are copied only when the dictionary is non-null.
    /// </summary>
    public void Set(AbstractSample newSampleToBeSet, SAMPLE_TYPE sampleType, string? myId, string name, string? memo, DateTime creationDate, 
                    DateTime? modificationDate, SampleLifeCycleStatus status, IList<Measurement> measurements, double? contrast, 
                    BlobSample? blobSample, Dictionary<string, DomainCustomProperty>? customProperties)
    {
        newSampleToBeSet.SampleType = (int) sampleType;
        newSampleToBeSet.MyId = myId;
        newSampleToBeSet.Name = name;
        newSampleToBeSet.Memo = memo;
        newSampleToBeSet.CreationDate = creationDate;
        newSampleToBeSet.ModificationDate = modificationDate;
        newSampleToBeSet.Status = status.StatusEnum;
        // ToList hands AddMeasurements a separate list, so later changes to the caller's list do
        // not reach the sample.
        newSampleToBeSet.AddMeasurements(measurements.ToList());
        newSampleToBeSet.Contrast = contrast;
        newSampleToBeSet.BlobSample = blobSample ?? CreateBlobSample();

        // Take the LABCh value from the first measurement as sample master
        var firstMeasurement = measurements.FirstOrDefault();
        var labCh = firstMeasurement?.TryGetLabChFromDefaultSpectrum(colorCoordinateCalculator, colibriStatusPoco);
        newSampleToBeSet.L       = labCh?.L;
        newSampleToBeSet.a       = labCh?.a;
        newSampleToBeSet.b       = labCh?.b;
        newSampleToBeSet.C       = labCh?.C;
        newSampleToBeSet.h       = labCh?.h;
        
        //update ColorPreview if a measurement has been added
        var stdIllObserver = StdIlluminantObserver.TryFromIllAndObs(colibriStatusPoco.DefaultStdIlluminant, colibriStatusPoco.DefaultStdObserver);
        // With no measurement the preview is an empty string; otherwise it uses the default
        // illuminant/observer from the status object and uncorrected bandpass.
        newSampleToBeSet.ColorPreview = firstMeasurement == null ? "" : colorCoordinateCalculator.ColorPreview(firstMeasurement, stdIllObserver, BandpassCorrectedState.NotCorrected);

        if (customProperties != null)
        {
            foreach (var customProperty in customProperties)
            {
                var key = customProperty.Key;
                // Each property is rebuilt with RecordOid set to the new sample's Oid, so the
                // copies point at the new record and not at the source.
                var value = new DomainCustomProperty(customProperty.Value) //make a copy of the existing DomainCustomProperty
                {
                    RecordOid = newSampleToBeSet.Oid
                };
                newSampleToBeSet.CustomProperties.Add(key, value);
            }
        }
        
    }

    private static BlobSample CreateBlobSample()
        => new()
        {
            Illuminant = StdIlluminant.D65.Illuminant,
            Observer = StdObserver.TenDegree.Observer
        };
    
    /// <summary>
    /// Converts each spectrum in place to the format of the given condition and returns the same
    /// list, so the caller's list is changed too. An empty list comes back unchanged.
    /// </summary>
    private List<double[]> GetConvertedSpectra(List<double[]> onlyOverwhiteSpectra, SpectrumCondition sc)
    {
        for (int i = 0; i < onlyOverwhiteSpectra.Count; i++)
        {
            onlyOverwhiteSpectra[i] = spectrumHelper.ConvertSpectrumToNewFormat(onlyOverwhiteSpectra[i], sc.TryGetSpectrumFormat());
        }

        return onlyOverwhiteSpectra;
    }
}
