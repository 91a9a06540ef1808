using System;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;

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
