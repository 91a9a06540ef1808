/*
 * Positional record holding the five values L, a, b, C and h.
 */
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record LabChDto(double L, double a, double b, double C, double h)
{
}
