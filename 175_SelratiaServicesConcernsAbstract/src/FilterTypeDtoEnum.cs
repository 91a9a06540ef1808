/*
 * Filter types for DTOs; Undefined is zero, the default, and is distinct from Wildcard and None.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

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
    Clear,
    _420,
    _460,
    HighD65,
    None,
    Out,
    Uv,
    Xy6mm,
    Polarized,
}
