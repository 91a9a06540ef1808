namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// Contains all information regarding computation of the DeltaCMC.
    /// </summary>
    public interface ICmcResult
    {
        /// <summary>
        /// Total CMC color difference, made up of the lightness, chroma and hue parts below.
        /// </summary>
        public double DeltaCMC { get; }

        /// <summary>
        /// Gets the lightness part of the DeltaCMC
        /// </summary>
        public double DeltaLcmc { get; }

        /// <summary>
        /// Gets the chroma part of the DeltaCMC
        /// </summary>
        public double DeltaCcmc { get; }

        /// <summary>
        /// Gets the hue part of the DeltaCMC
        /// </summary>
        public double DeltaHcmc { get; }

        /// <summary>
        /// CmcL and CmcC are the lightness and chroma weights used in the calculation, often
        /// written as l:c.
        /// </summary>
        public double CmcL { get; }
        public double CmcC { get; }
    }
}
