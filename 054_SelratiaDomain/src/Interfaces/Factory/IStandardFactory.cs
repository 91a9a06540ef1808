/*
 * Produces Standard entities from a JobMeasurement, a Sample or a full field list. It can also
 * copy a standard, or return a bare standard, master standard or template instance.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.Interfaces.Factory;

public interface IStandardFactory : IEntityFactoryBase<Standard>
{
    Standard Create(JobMeasurement jobMeasurement, AmountTypeEnum amountTypeEnum);

    /// <summary>
    /// Unlike the Sample factory's field overload, this one adds limits, L/a/b/C/h offsets, an
    /// expiration date, a whitebase and warning text. It takes a non-nullable
    /// COLORIMETRY_SAMPLE_TYPE and no sample type. Breakdowns also come before solidRecipes here,
    /// the reverse of the Sample overload, so positional calls cannot be copied across.
    /// </summary>
    Standard Create(
        string myId,
        string name,
        string memo,
        DateTime creationDate,
        DateTime modificationDate,
        SampleLifeCycleStatus status,
        IList<Measurement> measurements,
        Substrate substrate,
        IList<Breakdown> breakdowns,
        IList<Limit> limits,
        IList<SolidRecipe> solidRecipes,
        COLORIMETRY_SAMPLE_TYPE colorimetrySampleType,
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
        double? offsetL,
        double? offsetA,
        double? offsetB,
        double? offsetC,
        double? offsetH,
        DateTime? expirationDate,
        Whitebase whitebase,
        string seWarning,
        Dictionary<string, DomainCustomProperty> customProperties
    );

    Standard Copy(Standard standard);

    Standard Create(Sample sample);

    Standard CreateMasterStandard();

    Standard CreateStandard();
    Standard CreateTemplate();
}
