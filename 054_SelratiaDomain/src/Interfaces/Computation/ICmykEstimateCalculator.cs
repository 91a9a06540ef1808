using System.Linq;

namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// Contains methods for conversion of Lab color space to CMYK and back.
    /// </summary>
    public interface ICmykEstimateCalculator
    {
        /// <summary>
        /// Calculates Lab from given CMYK
        /// </summary>
        public IColorCoordLabCh CMYKtoLab(double c, double m, double y, double k);

        /// <summary>
        /// This does not depend on ink / model / colibri, these primaries are defined by AFGA, according to 
        /// Standard ISO 12640-3 CMYK/SCB standard color image data (CGATS/SCID)
        /// Rev K only, no b2a transform coefficients dependent on paper given
        /// such could be added in a real b2a table
        /// no bpc or rendering indent used for aRec2020 (Y D100) and aCMYK
        /// no norm n or device N used
        /// </summary>
        double[] LabToCMYK(IColorCoordLabCh lab);

        /// <summary>
        /// Calculates CMYK values from given Lab values.
        /// </summary>
        double[] LabToCMYK(double L, double a, double b);
    }
}
