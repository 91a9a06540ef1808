using System;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.ImportExport.Dispensing;

/// <summary>
/// One formulation result: target, physical and predicted samples, any of which may be null.
/// </summary>
public class ExportResultSequence : IExportResultSequence
{
    /// <summary>
    /// All three samples use the result's amount type. A missing relative thickness becomes NaN.
    /// </summary>
    public ExportResultSequence(Result result) : this(result.Sequence, result.Name, result.Memo, result.CreationDate,
        result.TargetSample == null
            ? null
            : new ExportSample(result.TargetSample, result.GetAmountType().Enum),
        result.PhysicalSample == null
            ? null
            : new ExportSample(result.PhysicalSample, result.GetAmountType().Enum),
        result.PredictedSample == null
            ? null
            : new ExportSample(result.PredictedSample, result.GetAmountType().Enum),
        result.FormulationParameters?.ThicknessDefinitionRelativeThickness ?? double.NaN, result.ResultCode)
    {
    }

    /// <summary>
    /// One correction step of a job: target, measured sample and prediction, each exported with the
    /// job substrate. Name, memo and creation date come from the prediction, else the sample, else
    /// the target; the sequence number is that of the sample's (else the prediction's) job sequence.
    /// The id is the job's business id, and the relative thickness is the predicted thickness over
    /// the colorant set's default thickness (NaN when either is missing).
    /// </summary>
    public ExportResultSequence(JobMeasurement targetJobMeasurement, JobMeasurement? sampleJobMeasurement,
        JobMeasurement? predictedJobMeasurement, JobMeasurement? substrateJobMeasurement, IEvaluation evaluation,
        string? businessId, IColorantSetPreview? colorantSetPreview)
        : this(((sampleJobMeasurement ?? predictedJobMeasurement)?.JobSequence as JobSequence)?.Sequence ?? 0,
            (predictedJobMeasurement ?? sampleJobMeasurement ?? targetJobMeasurement).Name,
            (predictedJobMeasurement ?? sampleJobMeasurement ?? targetJobMeasurement).Memo,
            (predictedJobMeasurement ?? sampleJobMeasurement ?? targetJobMeasurement).CreationDate,
            new ExportSample(targetJobMeasurement, substrateJobMeasurement, evaluation, colorantSetPreview),
            sampleJobMeasurement == null
                ? null
                : new ExportSample(sampleJobMeasurement, substrateJobMeasurement, evaluation, colorantSetPreview),
            predictedJobMeasurement == null
                ? null
                : new ExportSample(predictedJobMeasurement, substrateJobMeasurement, evaluation, colorantSetPreview),
            predictedJobMeasurement?.Thickness / colorantSetPreview?.DefaultThickness ?? double.NaN,
            businessId ?? string.Empty)
    {
    }

    public ExportResultSequence(int sequence, string? name, string? memo, DateTime? creationDate,
        IExportSample? target, IExportSample? physical, IExportSample? predicted, double relativeThickness, string id)
    {
        Sequence = sequence;
        Name = name;
        Memo = memo;
        CreationDate = creationDate;
        Target = target;
        Physical = physical;
        Predicted = predicted;
        RelativeThickness = relativeThickness;
        Id = id;
    }

    public int Sequence { get; }
    public string? Name { get; }
    public string? Memo { get; }
    public string? Id { get; }
    public DateTime? CreationDate { get; }
    public double RelativeThickness { get; }
    public IExportSample? Target { get; }
    public IExportSample? Physical { get; }
    public IExportSample? Predicted { get; }
}
