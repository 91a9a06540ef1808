/*
 * Carries the domain-model cell settings, not the DTO form, to update; the list starts empty.
 */
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public class UpdateAssessmentCellSettingsRequestDTO
{
    public List<SampleAssessmentCellSettings> SampleAssessmentCellSettings { get; set; } = [];
}
