/*
 * Computes the XYZ and xy difference between the target and measured CIE coordinates of one
 * context, delegating the arithmetic to an injected IColorDifferenceCalculator. InitDependencies
 * fetches the measured and target XYZxy attributes and watches both. CalculateValue reads their
 * values, wraps each in ColorCoordXYZxy and asks the calculator for the difference. Evaluation on
 * the linked job-measurement context, a null coordinate set or any exception yields an empty
 * result instead of null. That result is built by passing all-NaN coordinates to the same
 * calculator, and the single-component attributes such as AttrDeltaX then read it.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrDeltaXYZxy : AttributeCore<IDeltaXYZxyResult>, IJobMeasEvalAttr
{
    #region Fields

    private readonly IColibriLogger log;

    private readonly IColorDifferenceCalculator colorDifferenceCalculator;

    private AttrXYZxy? attrXyzMeasurement;
    private AttrTargetXYZxy? attrXyzTarget;
    #endregion

    #region Constructors

    public AttrDeltaXYZxy(
        IColorDifferenceCalculator colorDifferenceCalculator,
        IColibriLogger log)
    {
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.log = log;
    }

    #endregion

    #region Methods

    protected override void InitDependencies()
    {
        attrXyzMeasurement = Context.GetOrCreateAttribute<AttrXYZxy>();
        WatchDependencyChanges(attrXyzMeasurement);

        attrXyzTarget = Context.GetOrCreateAttribute<AttrTargetXYZxy>();
        WatchDependencyChanges(attrXyzTarget);
    }

    protected override IDeltaXYZxyResult CalculateValue()
    {
        IColorDifferenceCalculator colorDifference1 = colorDifferenceCalculator;

        if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
        {
            // attrXyzMeasurement and attrXyzTarget have this context as parent
            return EmptyResult();
        }

        try
        {
            // Null-forgiving access assumes InitDependencies ran; if it had not, the
            // NullReferenceException is caught below and the empty result is returned.
            CieCoordinatesDto? target = attrXyzTarget!.Value;
            CieCoordinatesDto? measurement = attrXyzMeasurement!.Value;

            if (    target == null
                 || measurement == null)
            {
                log.ErrorFormat("xyzTarget == null || xyzMeasurement == null");
                return EmptyResult();
            }

            // The field is reassigned from the context here, and the measured value passed to the
            // calculator is read from that attribute rather than from the measurement local
            // checked above.
            attrXyzMeasurement = Context.GetOrCreateAttribute<AttrXYZxy>();

            // ReSharper disable once RedundantSuppressNullableWarningExpression
            return colorDifference1.DeltaXYZxy(
                                                new ColorCoordXYZxy(attrXyzTarget.Value!),
                                                new ColorCoordXYZxy(attrXyzMeasurement.Value!));
        }
        catch (Exception e)
        {
            log.Error(e);
            return EmptyResult();
        }
    }

    private IDeltaXYZxyResult EmptyResult()
    {
        var empty = new NaNColorCoordXyz();

        var result = colorDifferenceCalculator.DeltaXYZxy(empty, empty);

        return result;
    }

    #endregion

    /// <summary>
    /// Placeholder coordinate whose five components and XYZ array are all NaN, used only by
    /// EmptyResult.
    /// </summary>
    private class NaNColorCoordXyz : IColorCoordXYZxy
    {
        #region Properties

        public double X => double.NaN;

        public double Y => double.NaN;

        public double Z => double.NaN;

        public double x => double.NaN;

        public double y => double.NaN;

        #endregion

        #region Methods

        public double[] GetXyzArray()
        {
            return [X, Y, Z];
        }

        #endregion
    }
}
