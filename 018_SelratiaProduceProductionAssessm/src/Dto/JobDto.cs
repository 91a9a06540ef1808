/*
 * Job part of an identifier: required id and container type, plus an optional desired name.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class JobDto
{
    public required string Id { get; set; }
    public required ProductionAssessmentContainerType Type { get; set; }
    public string DesiredName { get; set; }
}
