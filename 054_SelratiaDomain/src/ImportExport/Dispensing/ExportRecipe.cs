/*
 * Groups result sequences under an amount type, a colorant set Oid and a result Oid for export.
 * Besides the plain constructor, the job-based constructor and the Result-based one each wrap
 * exactly one ExportResultSequence.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.DbEntities.JobAggregate;
using System;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportRecipe : IExportRecipe
{
    public ExportRecipe(AmountType amountType, Guid colorantSetOid, Guid resultOid, IReadOnlyCollection<IExportResultSequence> sequences)
    {
        AmountType = amountType;
        ColorantSetOid = colorantSetOid;
        ResultOid = resultOid;
        Sequences = sequences;
    }

    /// <summary>
    /// The colorant set Oid and result Oid come from the predicted job measurement. Without a
    /// prediction both are Guid.Empty, but the sequence is still built from the target and the
    /// optional sample and substrate. businessId and colorantSetPreview are passed unchanged into
    /// the sequence.
    /// </summary>
    public ExportRecipe(AmountType amountType, JobMeasurement targetJobMeasurement,
        JobMeasurement? sampleJobMeasurement, JobMeasurement? predictedJobMeasurement,
        JobMeasurement? substrateJobMeasurement, IEvaluation evaluation, string? businessId, IColorantSetPreview colorantSetPreview)
        : this(amountType, predictedJobMeasurement?.MeasurementRecipe.ColorantSetOid ?? Guid.Empty,
            predictedJobMeasurement?.Oid ?? Guid.Empty,
            new IExportResultSequence[]
            {
                new ExportResultSequence(targetJobMeasurement,
                    sampleJobMeasurement, predictedJobMeasurement, substrateJobMeasurement, evaluation,
                    businessId, colorantSetPreview
                )
            })
    {
    }

    /// <summary>
    /// One result exported as a recipe with that single result sequence, in the result's amount
    /// type; a result without colorant set gives Guid.Empty.
    /// </summary>
    public ExportRecipe(Result result)
        : this(result.GetAmountType(), result.GetColorantSetOid(), result.Oid,
            new IExportResultSequence[] { new ExportResultSequence(result) })
    {
    }

    public AmountType AmountType { get; }
    public Guid ColorantSetOid { get; }
    public Guid ResultOid { get; }
    public IReadOnlyCollection<IExportResultSequence> Sequences { get; }
}
