using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Constants;

namespace Selratia.Computation.GamutFinder;

internal class GamutFinderUtility
{
    private double Precision { get; set; }
    private int NumHeightSteps { get; set; }
    private int NumAngleSteps { get; set; }
    private int MaxIterations { get; set; }
    private GamutClosureShape Shape { get; set; }

    private readonly IGamutCheck gamutCheck;

    public GamutFinderUtility(IGamutCheck gamutCheck)
    {
        this.gamutCheck = gamutCheck;
    }

    public List<double[]> GetGamutClosure(double precision,
        int numAngleSteps,
        int numHeightSteps,
        int maxIterations,
        GamutClosureShape shape)
    {
        Precision = precision;
        NumAngleSteps = numAngleSteps;
        NumHeightSteps = numHeightSteps;
        MaxIterations = maxIterations;
        Shape = shape;

        return GetGamutClosure();
    }

    private List<double[]> GetGamutClosure()
    {
        double defaultHeight = 150;
        double angleStep = 2.0 * Math.PI / NumAngleSteps;
        // NumHeightSteps must be at least 2; lightness runs from 0 to 100 inclusive, e.g. 11 steps
        // give 10-unit slices.
        double heightStep = 100.0 / (NumHeightSteps - 1);
        List<double[]> closest_points_on_gamut_2style = new List<double[]>(NumHeightSteps * NumAngleSteps);

        // iterate each "height" slice of the gamut (each slice fits at a certain height
        // on the lightness channel
        double lightnessChannel = 0;                // L = 0 is to L = 100
        for (int i = 0; i < NumHeightSteps; i++)
        {
            double hue_angle = 0;
            if (Shape == GamutClosureShape.SpindleShape)
            {
                // shape a rough parabola, distance from spindle axis is set to 150 on it's widest
                double x = lightnessChannel - 50;
                // Maximum chroma follows a parabola in L: 150 at L=50 and 0 at L=0 and L=100.
                double maxC = (1 - (Math.Pow(x, 2) / (Math.Pow(50, 2)))) * Math.Pow(150, 2);
                if (maxC < 0)
                {
                    maxC = 0;
                    // negative values are discarded...
                    // this bit stops negative square rooting, and thus imaginary numbers
                }
                defaultHeight = Math.Sqrt(maxC);
            }

            // For the cylinder shape outerC stays at 150 on every slice.
            double outerC = defaultHeight;     // probe this, well outside the gamut
            double innerC = 0;                  // start at the middle
                                                // closest_point_on_gamut is the chroma closest to the
                                                // gamut boundary found so far in the current plane
            double closest_point_on_gamut = innerC;

            // iterate hue angle over a full turn, in angleStep increments
            for (int j = 0; j < NumAngleSteps; j++)
            {
                // The angle is advanced before use, so the first probe is at angleStep and the
                // last at 2*pi.
                hue_angle += angleStep;

                // only iterate the vertex of the closure if we are not at
                // the first position - this is because the vertex position will
                // be carried over from the last plane drop
                if (j != 0)
                {
                    outerC = closest_point_on_gamut + (2.5);
                    while ((gamutCheck.IsInGamut(LCh2LabCh(lightnessChannel, outerC, hue_angle))) && (outerC < defaultHeight))   // drives outerC away from gamut closure
                    {
                        outerC = outerC + 2.5;
                    }

                    innerC = closest_point_on_gamut - 2.5;
                    while ((!gamutCheck.IsInGamut(LCh2LabCh(lightnessChannel, innerC, hue_angle))) && (innerC > 0))   // drives innerC towards gamut closure
                    {
                        innerC = innerC - 2.5; ;
                    }
                }

                // The widening loops can overshoot by one step, so both bounds are clamped back
                // into [0, defaultHeight].
                if (outerC > defaultHeight)
                {
                    outerC = defaultHeight;
                }

                if (innerC < 0)
                {
                    innerC = 0;
                }

                // okay, we have an inner and outer pair of values for this hue angle
                // go ahead and assume our vertex is the inner value to begin with
                // eg- it is in gamut
                // iterate several times to refine our probe to be as close to the closure vertex as
                // we can with this algorithm
                (double o, bool success) = RefineC(lightnessChannel, innerC, outerC, hue_angle, 0);

                // is the closure outside of the gamut?
                // if so, we are done for this hue angle
                closest_point_on_gamut = o;
                // A failed final probe leaves the point off the list, yet still becomes the start
                // for the next hue.
                if (success)
                {
                    // add it to our list of closure points
                    //We add the closes_point so the nex pane knows where to start
                    closest_points_on_gamut_2style.Add(LCh2LabCh(lightnessChannel, closest_point_on_gamut, hue_angle));
                }
            }
            lightnessChannel += heightStep;
        }

        return closest_points_on_gamut_2style;

    }   // GetGamutClosure()

    /// <summary>
    /// Bisects chroma between an in-gamut inner bound and an out-of-gamut outer bound until their
    /// gap is below Precision.
    /// </summary>
    private Tuple<double, bool> RefineC(double l, double innerC, double outerC, double h, int iter)
    {
        double new_c = double.NaN;
        bool success = false;

        while (iter <= MaxIterations)
        {
            new_c = (innerC + outerC) / 2.0;

            // probe each for validity
            success = gamutCheck.IsInGamut(LCh2LabCh(l, new_c, h));

            // are we within our thresholds?  If so, return the current value
            if (Math.Abs(innerC - outerC) < Precision)
            {
                return new Tuple<double, bool>(new_c, success);
            }

            // is our midpoint in the gamut?  If so, set the inner bound to c,
            // but only if we are still refining (iter)
            if (success == true)
            {
                innerC = new_c;
                iter++;
            }
            else  // set the outer bound to c
            {
                outerC = new_c;
                iter++;
            }
        }

        // explode if we could not converge
        if (iter > MaxIterations)
        {
            throw new ApplicationException("Error in GamutFinder.RefineC: Refinement didn't converge. L=" + l.ToString() + " innerC=" + innerC.ToString() + " outerC=" + outerC.ToString() + " h=" + h.ToString() + " iter=" + iter.ToString());
        }

        // when we are out of tightening refinements we can only guess.
        // return the average of the inner bound and the outer bound,
        // and the success (boolean)
        // (this is probably the same value as new_c, but is not guaranteed to be the
        // case).
        return new Tuple<double, bool>(new_c, success);
    }

    /// <summary>
    /// Converts LCh (h in radians) to a = C cos h, b = C sin h, keeping C and h as trailing
    /// elements.
    /// </summary>
    private static double[] LCh2LabCh(double L, double C, double h)
    {
        return new double[] { L, C * Math.Cos(h), C * Math.Sin(h), C, h };
    }
}   // GamutFinderUtility
