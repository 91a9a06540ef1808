/*
 * Produces the full LabCh difference between the target LabCh and the measured LabCh using the
 * injected color difference calculator. AttrDeltaA, AttrDeltaB, AttrDeltaC and AttrDeltaE read
 * their single components from this result. Each failure path in CalculateValue returns a result
 * built from NaN coordinates rather than null: the linked context, missing coordinates and an
 * exception.
 */
using System;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrDeltaELabCh(IColorDifferenceCalculator colorDifferenceCalculator, IColibriLogger log,
    IColorCoordinateCalculator colorCoordinateCalculator)
    : AttributeCore<IDeltaELabCHResult>, IJobMeasEvalAttr
{
    private readonly IColibriLogger log = log;
    private AttrLabCh attrLabChMeasurement;
    private AttrTargetLabCh attrLabChTarget;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator = colorDifferenceCalculator;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator = colorCoordinateCalculator;

    #region Overrides of AttributeBase

    protected override void InitDependencies()
    {
        attrLabChMeasurement = Context.GetOrCreateAttribute<AttrLabCh>();
        WatchDependencyChanges(attrLabChMeasurement);

        attrLabChTarget = Context.GetOrCreateAttribute<AttrTargetLabCh>();
        WatchDependencyChanges(attrLabChTarget);
    }

    protected override IDeltaELabCHResult CalculateValue()
    {
        // In the linked JobMeasEvalAttributeContext itself, no difference is computed and the
        // empty result is returned.
        if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
        {
            return EmptyResult();
        }

        try
        {
            var labChTargetColorCoord = attrLabChTarget.Value;
            var labChMeasurementColorCoord = attrLabChMeasurement.Value;
            // Missing coordinates are logged as an error and give the empty result.
            if (labChTargetColorCoord == null || labChMeasurementColorCoord == null)
            {
                log.ErrorFormat("labChTarget == null || labChMeasurement == null");
                return EmptyResult();
            }

            // The target is passed first and the measurement second, each wrapped in a new
            // ColorCoordLabCh.
            return colorDifferenceCalculator.DeltaLabCH(
                new ColorCoordLabCh(attrLabChTarget.Value),
                new ColorCoordLabCh(attrLabChMeasurement.Value));
        }
        catch (Exception exception)
        {
            // Any exception raised while reading the values or computing the difference is logged
            // and turned into the empty result.
            log.ErrorFormat("Could not evaluate DeltaE: {0}", exception);
            return EmptyResult();
        }
    }

    /// <summary>
    /// Builds a LabCh coordinate from NaN L, a and b and takes its difference with itself, so
    /// consumers get a non-null result whose inputs are all NaN.
    /// </summary>
    private IDeltaELabCHResult EmptyResult()
    {
        var emptyColorCoordLabCH =
            colorCoordinateCalculator.LabChFromLab(double.NaN, double.NaN, double.NaN);
        return colorDifferenceCalculator.DeltaLabCH(emptyColorCoordLabCH, emptyColorCoordLabCH);
    }

    #endregion
}
