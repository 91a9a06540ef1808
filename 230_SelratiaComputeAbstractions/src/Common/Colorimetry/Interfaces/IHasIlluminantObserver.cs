/*
 * Exposes the illuminant/observer pair attached to a set of coordinates; IHasLabCh and IHasXYZxy
 * both inherit it.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IHasIlluminantObserver
{
    IlluminantObserver IlluminantObserver { get; }
}
