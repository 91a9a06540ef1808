/*
 * Immutable positional record that bundles one color's coordinate values, its illuminant/observer
 * and integer RGB channels, with value-based equality.
 */
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.JobAggregate
{
    public record ColorCoordinates(
    double L, double A, double B,
    double C, double H,
    double X, double Y, double Z,
    IlluminantObserverEnum IlluminantObserver,
    int RgbR, int RgbG, int RgbB,
    SpecularComponentEnum? SpecularComponent = null);
}
