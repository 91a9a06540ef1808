/*
 * Spectrum format identifiers; Undefined is zero, the default for an unset value.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

public enum SpectrumFormatDtoEnum
{
    Undefined,
    R3801036,
    R4001031,
    R4002016,
}
