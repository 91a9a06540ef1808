/*
 * Bandpass correction state, JSON-handled by NumericEnumConverter; Unknown is the zero default,
 * and values follow member order.
 */
using System.Text.Json.Serialization;
using Selvera.Evaluation.Application.Serialization;

namespace Selvera.Evaluation.Application.Dtos.Enumerations;

[JsonConverter(typeof(NumericEnumConverter<TorvadexBandpassCorrectedStateEnum>))]
public enum TorvadexBandpassCorrectedStateEnum
{
    Unknown,
    NotCorrected,
    Corrected,
}
