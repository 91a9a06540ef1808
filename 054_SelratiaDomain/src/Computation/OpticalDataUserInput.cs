/*
 * Bundles the optical-data options entered by the user, together with the selected mode, into
 * read-only fields set once from the primary constructor.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Computation;

public class OpticalDataUserInput(
    bool[] selected,
    bool isTransparent,
    bool isBinderOpaque,
    bool isWithConcCorr,
    bool isWithConcCorrBlack,
    bool isRefractiveIndexDefault,
    double refractiveIndex,
    OPTICAL_DATA_MODE opticalDataMode)
{
    /// <summary>
    /// readonly fixes which array Selected refers to, but its elements can still be changed through
    /// it.
    /// </summary>
    public readonly bool[] Selected = selected;
    public readonly bool IsTransparent = isTransparent;
    public readonly bool IsBinderOpaque = isBinderOpaque;
    public readonly bool IsWithConcCorr = isWithConcCorr;
    public readonly bool IsWithConcCorrBlack = isWithConcCorrBlack;
    public readonly bool IsRefractiveIndexDefault = isRefractiveIndexDefault;
    public readonly double RefractiveIndex = refractiveIndex;
    public readonly OPTICAL_DATA_MODE OpticalDataMode = opticalDataMode;
}
