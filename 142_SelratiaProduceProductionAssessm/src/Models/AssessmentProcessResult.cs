/*
 * Packages the result of processing an assessment: the job, typed only as its base interface, plus
 * an opening link, an entity id, a flag for valid custom properties, and an optional formulation
 * decimal count. The class is sealed and all values are fixed at construction.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public sealed class AssessmentProcessResult
{
    public AssessmentProcessResult(
        IAssessmentJobBase job,
        string openingLink,
        Guid entityOid,
        bool hasValidCustomProperties,
        int? formulationDecimals)
    {
        Job = job;
        OpeningLink = openingLink;
        EntityOid = entityOid;
        HasValidCustomProperties = hasValidCustomProperties;
        FormulationDecimals = formulationDecimals;
    }

    public IAssessmentJobBase Job { get; }
    public string OpeningLink { get; }
    public Guid EntityOid { get; }
    public bool HasValidCustomProperties { get; }
    public int? FormulationDecimals { get; }
}
