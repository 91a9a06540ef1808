/*
 * Builds the tolerance DTOs of an assessment request from a shade and two indexes, one for passed
 * and one for borderline.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IShadeToleranceConverter
{
    ToleranceDto[] CreateAssessmentRequestTolerances(PosShadeDto shadeDto, int passedIndex, int borderlineIndex);
}
