/*
 * Export form of a substrate sample, built on the shared sample export base, which adds the
 * substrate's technology type. The first three constructors set the sample type to Backing; the
 * field-by-field constructor does not.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportSubstrate : ExportAbstractSample, IExportSubstrate
{
    /// <summary>
    /// Takes the technology type from the substrate itself.
    /// </summary>
    public ExportSubstrate(Substrate substrate) :
        this(substrate, substrate.TechnologyType)
    {
    }

    public ExportSubstrate(AbstractSample abstractSample, SampleTechnologyType technologyType)
        : base(abstractSample)
    {
        TechnologyType = technologyType;
        SampleType = SampleType.Backing;
    }

    /// <summary>
    /// Builds the base from a job measurement and its evaluation rather than from a stored sample.
    /// </summary>
    public ExportSubstrate(JobMeasurement jobMeasurement, IEvaluation evaluation, SampleTechnologyType technologyType)
        : base(jobMeasurement, evaluation)
    {
        TechnologyType = technologyType;
        SampleType = SampleType.Backing;
    }

    /// <summary>
    /// The sample type is taken from the caller and passed to the base, and Backing is not forced
    /// here.
    /// </summary>
    public ExportSubstrate(
        Guid oid,
        string name,
        string id,
        DateTime creationDate,
        double cieL,
        double cieA,
        double cieB,
        string? colorPreview,
        SampleType sampleType,
        IReadOnlyCollection<IExportMeasurement> measurements,
        SampleTechnologyType technologyType)
        : base(oid, name, id, creationDate, cieL, cieA, cieB, colorPreview, sampleType, measurements)
    {
        TechnologyType = technologyType;
    }

    public SampleTechnologyType TechnologyType { get; }
}
