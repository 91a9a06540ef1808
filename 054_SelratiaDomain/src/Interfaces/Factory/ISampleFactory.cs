/*
 * Produces Sample entities from a JobMeasurement and amount type or from a full set of field
 * values. It can also clone or copy an existing sample, or return a bare instance.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISampleFactory : IEntityFactoryBase<Sample>
{
    Sample Create(
        JobMeasurement targetJobMeasurement,
        AmountTypeEnum amountTypeEnum);

    Sample Clone(Sample sample);
    Sample Copy(Sample sample);

    /// <summary>
    /// Full-field overload: most value-typed measurements and flags are nullable and may be left
    /// null, including colorimetrySampleType. The sample type, creation date, modification date and
    /// status are required values.
    /// </summary>
    Sample Create(
        SAMPLE_TYPE sampleType,
        string myId,
        string name,
        string memo,
        DateTime creationDate,
        DateTime modificationDate,
        SampleLifeCycleStatus status,
        IList<Measurement> measurements,
        Substrate substrate,
        COLORIMETRY_SAMPLE_TYPE? colorimetrySampleType,
        IList<SolidRecipe> solidRecipes,
        IList<Breakdown> breakdowns,
        double? thickness,
        double? viscosity,
        double? topcoat,
        double? titer,
        int? contact,
        bool? selectedCalibration,
        double? batchAmount,
        bool? metallic,
        double? concentration,
        double? renderCorrection,
        FORMULATION_TYPE? formulationType,
        bool? manuallyChanged,
        double? samplingAmount,
        double? contrast,
        BlobSample blobSample,
        Dictionary<string, DomainCustomProperty> customProperties
    );

    Sample CreateSample();
}
