namespace Selratia.Services.Concerns.Abstractions.DTOs;

public enum GeometryTypeDtoEnum
{
    Undefined,
    FortyFiveZero,
    D8Sci,
    D8Sce,
    D8SciSce,
    Transmittance
}
