/*
 * Holds one colour as Lab, chroma and hue, 0–255 style RGB integers and XYZ, filled from direct
 * values or from the first row of a ColorCoordinateDS. The Lab-only constructor derives C and h
 * from a and b, then derives RGB through a white point built from the global observer and
 * illuminant. X, Y and Z are set only by SetCoordinates, so the other constructors leave them at
 * zero.
 */
using Selratia.Biz.Datasets;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Computation;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Controls
{
    public class Coordinates
    {
        public string Name;
        public double L;
        public double a;
        public double b;
        public double C;
        public double h;
        public int R;
        public int G;
        public int B;
        public double X;
        public double Y;
        public double Z;

        public Coordinates()
        {
            Name = "";
            L = 0.0;
            a = 0.0;
            b = 0.0;
            C = 0.0;
            h = 0.0;
            R = 0;
            G = 0;
            B = 0;
            X = 0.0;
            Y = 0.0;
            Z = 0.0;
        }
        public Coordinates(double L, double a, double b, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState bandpassCorrected= Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected)
        {
            Name = "";
            this.L = L;
            this.a = a;
            this.b = b;
            // The returned object carries L, C and h, and it is reused below as the input for the
            // XYZ step of the RGB conversion.
            var obs =ColorCoordinateCalculator.LabChFromLab(L, a, b);
            this.C = obs.C;
            this.h = obs.h;
            // Observer and illuminant are read from ColorimetryGlobals at construction time, so
            // the same Lab input can give different RGB if those globals change; bandpassCorrected
            // is passed straight to the light source.
            var whitePoint = ColorCoordinateCalculator.GetWhitePoint(LightFactory.GetInstance(36,(int)ColorimetryGlobals.OBSERVER,ColorimetryGlobals.ILLUMINANT,bandpassCorrected));
            // Lab goes to XYZ and then to standard RGB using the same white point for both steps;
            // the intermediate XYZ is not stored in X, Y, Z.
            var rgb = ColorCoordinateCalculator.StandardRGBFromXYZ(ColorCoordinateCalculator.XYZxyFromLabCh(obs,whitePoint),whitePoint);
            R = rgb.R;
            G = rgb.G;
            B = rgb.B;
        }
        public Coordinates(double L, double a, double b, int R, int G, int B)
        {
            Name = "";
            this.L = L;
            this.a = a;
            this.b = b;
            this.C=ColorCoordinateCalculator.GetC(a,b);
            // R, G and B are taken as given below, with no check that they match the Lab values.
            this.h = ColorCoordinateCalculator.GetLowerH(a,b);
            this.R = R;
            this.G = G;
            this.B = B;
        }
        public Coordinates(ColorCoordinateDS coord, DELTA_TYPE deltaType)
        {
            Name = "";
            SetCoordinates(coord, deltaType);
        }

        public void SetCoordinates(ColorCoordinateDS coord, DELTA_TYPE deltaType)
        {
            // Only the first row is read, so an empty table makes this index throw.
            ColorCoordinateDS.ColorCoordinateRow coordRow = coord.ColorCoordinate[0];
            if (deltaType != DELTA_TYPE.Hunter)
            {
                L = coordRow.L;
                a = coordRow.a;
                b = coordRow.b;
                C = coordRow.C;
                h = coordRow.h;
            } 
            else
            {
                // In the Hunter branch C and h are not assigned, so they keep their previous
                // values: zero from the constructor, or whatever an earlier call set.
                L = coordRow.L_hunter;
                a = coordRow.a_hunter;
                b = coordRow.b_hunter;
            } 
            // RGB and XYZ are copied in both branches, regardless of the delta type.
            R = coordRow.R;
            G = coordRow.G;
            B = coordRow.B;
            X = coordRow.X;
            Y = coordRow.Y;
            Z = coordRow.Z;
        }
    }
}
