/*
 * Turns the L*, a*, b* target and tolerance of a search filter into a box in Lab space, or returns
 * null when this kind of color search does not apply. The tolerance kind is chosen by precedence,
 * and each kind carries its own weighting factors. The color coordinate calculator converts the
 * input once. The color-difference wrapper then produces sampled limit hulls along L and along a/b
 * for that coordinate. The box is made of each hull's largest and smallest value and is logged
 * before it is returned.
 */
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using System.Linq;

namespace Selratia.Persistence.Ef6Persistence;

public class LabBoundingBoxCalculator : ILabBoundingBoxCalculator
{
    #region members

    private IColibriLoggerSingleton _log;
    private IColorCoordinateCalculator _colorCoordinateCalculator;
    private IColordiffWrapperService _colorDiffWrapperService;

    #endregion members

    #region c'tor

    public LabBoundingBoxCalculator(IColibriLoggerSingleton log,
                                    IColorCoordinateCalculator colorCoordinateCalculator,
                                    IColordiffWrapperService colorDiffWrapperService)
    {
        _log = log;
        _colorCoordinateCalculator = colorCoordinateCalculator;
        _colorDiffWrapperService = colorDiffWrapperService;
    }

    #endregion c'tor

    #region Implementation of ILabBoundingBoxCalculator

    /// <summary>
    /// Returns null unless all three coordinates are set and a DeltaE00 or DeltaECmc tolerance is
    /// given. A null filterSet is not checked and fails on the first property access.
    /// </summary>
    public LabBoundingBox GetLabBoundingBoxOrDefault(ExtendedSearchFilterSet filterSet)
    {
        if (!(filterSet.L != null && filterSet.a != null && filterSet.b != null))
        {
            _log.Debug($"No L*,a*,b* values defined - no color search.");
            return null;
        }

        DELTA_TYPE deltaType;
        double[] weightingFactors;
        double deltaValue;
        // Precedence matters: when both DeltaE00 and DeltaECmc are set, E2000 wins and the CMC
        // value is ignored. The E2000 branch passes three factors of 1, while the CMC branch
        // passes two factors, 2 and 1, so the array length depends on the delta type.
        if (filterSet.DeltaE00 != null)
        {
            deltaType = DELTA_TYPE.E2000;
            weightingFactors = new[] { 1D, 1D, 1D };
            deltaValue = filterSet.DeltaE00.Value;
        }
        else if (filterSet.DeltaECmc != null)
        {
            deltaType = DELTA_TYPE.CMC;
            weightingFactors = new[] { 2D, 1D };
            deltaValue = filterSet.DeltaECmc.Value;
        }
        else if (filterSet.DeltaE != null)
        {
            _log.DebugFormat("DeltaE* = '{0}' search with L*={1}, a*={2}, b*={3}",
                             filterSet.DeltaE, filterSet.L, filterSet.a, filterSet.b);
            return null;
        }
        else
        {
            _log.Debug($"No color search.");
            return null;
        }



        // The converted coordinate is the source of the a, b and L values passed below, not the
        // raw filter values.
        var LabCoordinate = _colorCoordinateCalculator.LabChFromLab(filterSet.L.Value, filterSet.a.Value, filterSet.b.Value);
        // Computes the L hull at the coordinate's own a and b. Only its maximum and minimum are
        // used later.
        _colorDiffWrapperService.GetLimitHullForL(deltaType,
                                                       weightingFactors,
                                                       LabCoordinate,
                                                       out var deltaE00hullLwhenALarge,
                                                       LabCoordinate.a,
                                                       LabCoordinate.b,
                                                       deltaValue,
                                                       false);
        // Fills hulls for a and b with the same tolerance and factors. The box below takes its a
        // and b bounds from the large-L hulls.
        _colorDiffWrapperService.GetLimitHullForAAndB(deltaType,
                                                           weightingFactors, 50,
                                                           LabCoordinate,
                                                           LabCoordinate.L,
                                                           deltaValue,
                                                           out var deltaE00hullAforLargeL,
                                                           out var deltaE00hullBforLargeL,
                                                           out var deltaE00hullBforSmallL, false);
        // The constructor takes the max and then the min for each axis in the order L, a, b. For
        // example, L hull samples of 48.2, 50.0 and 51.9 give MaxL 51.9 and MinL 48.2. An empty
        // hull makes Max or Min throw InvalidOperationException.
        var labBoundingBox = new LabBoundingBox(deltaE00hullLwhenALarge.Max(),
                                                deltaE00hullLwhenALarge.Min(),
                                                deltaE00hullAforLargeL.Max(),
                                                deltaE00hullAforLargeL.Min(),
                                                deltaE00hullBforLargeL.Max(),
                                                deltaE00hullBforLargeL.Min());
        _log.DebugFormat("For color search with DeltaType '{0}' with value = '{1}' we used minL='{2}', maxL='{3}', minA='{4}', maxA='{5}', minB='{6}', maxB='{7}'",
                         deltaType, deltaValue, labBoundingBox.MinL, labBoundingBox.MaxL, labBoundingBox.MinA, labBoundingBox.MaxA, labBoundingBox.MinB, labBoundingBox.MaxB);
        return labBoundingBox;
    }

    #endregion Implementation of ILabBoundingBoxCalculator
}
