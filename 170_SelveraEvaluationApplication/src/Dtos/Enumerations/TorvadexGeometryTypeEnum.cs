/*
 * Geometry types, JSON-handled by NumericEnumConverter; Undefined is zero, and inserting a member
 * shifts the numbers of all later members.
 */
using System.Text.Json.Serialization;
using Selvera.Evaluation.Application.Serialization;

namespace Selvera.Evaluation.Application.Dtos.Enumerations;

[JsonConverter(typeof(NumericEnumConverter<TorvadexGeometryTypeEnum>))]
public enum TorvadexGeometryTypeEnum
{
    Undefined,
    FortyFiveZero,
    D8Sci,
    D8Sce,
    D8SciSce,
    Transmittance
}
