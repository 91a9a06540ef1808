/*
 * Read-only tristimulus X, Y and Z plus chromaticity x and y, each tagged with an
 * illuminant/observer.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IHasXYZxy : IHasIlluminantObserver
{
    double X { get; }
    double Y { get; }
    double Z { get; }

    double x { get; }
    double y { get; }
}
