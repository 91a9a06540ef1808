/*
 * Immutable IDeltaAudi2000 holding mean, max and per-angle deltas; the AngleDeltas array is stored
 * by reference, not copied.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class DeltaAudi2000Dto(double deltaMeanAudio2000, double deltaMaxAudio2000, double[] angleDeltas) : IDeltaAudi2000
{
    public double DeltaMeanAudi2000 { get; } = deltaMeanAudio2000;
    public double DeltaMaxAudi2000 { get; } = deltaMaxAudio2000;
    public double[] AngleDeltas { get; } = angleDeltas;
}
