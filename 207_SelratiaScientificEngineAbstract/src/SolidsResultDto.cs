using System;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Results of the dll
    /// </summary>
    /// <param name="concentration">(none) Stores the total concentration of pigment in formulation at index corresponding index used in  input</param>
    public record SolidsResultDto(double[] concentration)
    {
        /// <summary>
        /// Compares each entry against the previous concentrations with an absolute tolerance of
        /// 0.000005; any single larger difference means back-calculation is needed.
        /// </summary>
        public bool IsBackCalculationNeeded(double[] old_concentration)
        {
            if (this.concentration.Length != old_concentration.Length)
            {
                // Both vectors must be indexed the same way, so a length mismatch is an error
                // rather than a partial comparison.
                throw new ApplicationException("Concentration vectors differ in size.");
            }

            for (var index = 0; index < this.concentration.Length; index++)
            {
                if (Math.Abs(this.concentration[index] - old_concentration[index]) > 0.000005)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
