/*
 * Result record that links one numbered Sequence to its samples and its parameter sets. Each
 * sample slot appears twice, as a nullable Oid and as an optional navigation object, and nothing
 * here keeps the two in step, so code that sets one must set the other. Standard and target
 * samples are CQStandard, while predicted and physical samples are plain CQSample.
 */
using System;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Entities.Sample;

namespace Selratia.Produce.Cq.Entities.Result;

public class CQResult
{
    public Guid Oid { get; set; }

    public int Sequence { get; set; }

    public Guid ResultOidRep { get; set; }

    public int? ResultType { get; set; }

    public string? Name { get; set; }

    public string? Memo { get; set; }

    public Guid? FolderOid { get; set; }

    public Guid? IndustryOid { get; set; }

    public Guid? SubIndustryOid { get; set; }

    public Guid? ColorantSetOid { get; set; }

    public string? LightBlob { get; set; }

    public Guid? StandardSampleOid { get; set; }

    public CQStandard? StandardSample { get; set; }

    public Guid? TargetSampleOid { get; set; }

    public CQStandard? TargetSample { get; set; }

    public Guid? PredictedSampleOid { get; set; }

    public CQSample? PredictedSample { get; set; }

    public Guid? PhysicalSampleOid { get; set; }

    public CQSample? PhysicalSample { get; set; }

    public int? LifecycleStatus { get; set; }

    /// <summary>
    /// The four parameter objects are independent and optional, so a result may carry any mix of
    /// them, including none.
    /// </summary>
    public CQCalculationParameters? CalculationParameters { get; set; }

    public CQExpertSystemParameters? ExpertSystemParameters { get; set; }

    public CQCombinatoricsParameters? CombinatoricsParameters { get; set; }
    
    public CQFormulationParameters? FormulationParameters { get; set; }
}
