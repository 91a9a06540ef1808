namespace Selratia.Services.Concerns.Abstractions.DTOs;

/// <summary>
/// Undefined is the default value of an unset field.
/// </summary>
public enum FilterTypeDtoEnum
{
    Undefined,
    Wildcard,
    M0,
    M1,
    M2,
    M2_400,
    M2_420,
    M2_460,
    M3,
    Clear, // used by 053_SelratiaProduceProductionAssessm
    _420, // used by 053_SelratiaProduceProductionAssessm
    _460, // used by 053_SelratiaProduceProductionAssessm
    HighD65, // used by 053_SelratiaProduceProductionAssessm
    None, // used by 053_SelratiaProduceProductionAssessm
    Out, // used by 053_SelratiaProduceProductionAssessm
    Uv, // used by 053_SelratiaProduceProductionAssessm
    Xy6mm, // used by 053_SelratiaProduceProductionAssessm
    Polarized, // used by 053_SelratiaProduceProductionAssessm
}
