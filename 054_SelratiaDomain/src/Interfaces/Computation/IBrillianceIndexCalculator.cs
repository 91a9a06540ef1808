using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Linq;

namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// Brilliance Index Calculator projects a color from its specular spectrum onto a hue circle of its diffuse matching color to create a brilliance index
    /// for eff pigments.
    /// </summary>
    public interface IBrillianceIndexCalculator
    {
        /// <summary>
        /// Both the specular-included and the specular-excluded spectrum are needed for this index.
        /// </summary>
        double CalculateBrillianceIndex(double[] sciSpectrum, double[] sceSpectrum, StdIlluminant illuminant, StdObserver observer, BandpassCorrectedState bandpassCorrected);
       
    }
}
