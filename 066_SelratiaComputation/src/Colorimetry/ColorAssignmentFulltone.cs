namespace Selratia.Computation.Colorimetry
{
    using Selratia.Domain.Interfaces.Computation;

    /// <summary>
    /// One measured colour taking part in a ColorAssignment: its spectra over white and black, and
    /// the colour coordinate ColorAssignment computes from the spectrum over white.
    /// </summary>
    public class ColorAssignmentFulltone
    {
        public double[] SpectrumOverWhite;

        public double[] SpectrumOverBlack;

        public IColorCoordLabCh ColorCoordinate;
    }
}
