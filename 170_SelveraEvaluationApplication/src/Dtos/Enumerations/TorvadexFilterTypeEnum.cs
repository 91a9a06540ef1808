/*
 * Filter types, JSON-handled by NumericEnumConverter; values are implicit from zero, so reordering
 * or inserting members shifts every later number.
 */
using System.Text.Json.Serialization;
using Selvera.Evaluation.Application.Serialization;

namespace Selvera.Evaluation.Application.Dtos.Enumerations;

[JsonConverter(typeof(NumericEnumConverter<TorvadexFilterTypeEnum>))]
public enum TorvadexFilterTypeEnum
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
}
