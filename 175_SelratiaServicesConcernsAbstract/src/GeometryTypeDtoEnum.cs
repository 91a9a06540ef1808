namespace Selratia.Services.Concerns.Abstractions.DTOs;

public enum GeometryTypeDtoEnum
{
    Undefined,
    FortyFiveZero,
    D8Sci,
    D8Sce,
    D8SciSce,
    Transmittance,
    D4dIn, // used by 053_SelratiaProduceProductionAssessm
    DefinitiveNoUv, // used by 053_SelratiaProduceProductionAssessm
    D8dIn, // used by 053_SelratiaProduceProductionAssessm
    D0175DegreeRing, // used by 053_SelratiaProduceProductionAssessm
    NoneEpsilon, // used by 053_SelratiaProduceProductionAssessm
    D110In, // used by 053_SelratiaProduceProductionAssessm
}
