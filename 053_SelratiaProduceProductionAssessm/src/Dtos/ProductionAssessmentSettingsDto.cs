/*
 * Groups assessment settings; MinimumNumberOfAverages is nullable, the other four fields always
 * hold values.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record ProductionAssessmentSettingsDto(
    int? MinimumNumberOfAverages,
    bool UseSearchMode,
    string LanguageCode,
    bool EditSampleAllowed,
    bool VisualAssessmentAllowed
);
