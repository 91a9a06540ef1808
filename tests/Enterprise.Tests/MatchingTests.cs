/*
 * Checks that Table6ToTable5Adjuster converts only the substrates marked Corrected and reports
 * whether it converted. Each substrate carries rw and rb spectra, and the expected values below
 * come from applying the three-point coefficients at each end and in the middle. The Tolerance
 * comparer lets the converted doubles be compared element by element without exact equality.
 */
using System.Collections.Generic;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.ScientificEngine.Abstractions;
using Xunit;

namespace Enterprise.Tests
{
    public class MatchingTests
    {
        [Fact]
        public void Table6ToTable5AdjusterConvertsOnlyCorrectedSubstratesAndTheFirstDecidesTheFlag()
        {
            // Corrected: rw [1,2,3] -> ends 1.083*1 - 0.083*2 = 0.917 and -0.083*2 + 1.083*3 = 3.083,
            // middle -0.083*1 + 1.166*2 - 0.083*3 = 2.0; rb [3,2,1] gives the mirror image.
            // NotCorrected keeps its values; the flag comes from the first substrate.
            var corrected = new ColibriMeasuredSubstrateDto(
                MeasuredSubstrateDto.Create(3) with { rw = new[] { 1.0, 2.0, 3.0 }, rb = new[] { 3.0, 2.0, 1.0 } },
                BandpassCorrectedState.Corrected);
            var notCorrected = new ColibriMeasuredSubstrateDto(
                MeasuredSubstrateDto.Create(3) with { rw = new[] { 1.0, 2.0, 3.0 }, rb = new[] { 3.0, 2.0, 1.0 } },
                BandpassCorrectedState.NotCorrected);

            // The result is a tuple of the adjusted substrate list, in input order, and the flag.
            var (substrates, converted) = new Table6ToTable5Adjuster()
                .ConvertIfRequired(new List<ColibriMeasuredSubstrateDto> { corrected, notCorrected });

            Assert.True(converted);
            Assert.Equal(new[] { 0.917, 2.0, 3.083 }, substrates[0].rw, new Tolerance());
            Assert.Equal(new[] { 3.083, 2.0, 0.917 }, substrates[0].rb, new Tolerance());
            // The second substrate is compared exactly: its arrays must come back with unchanged
            // values.
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, substrates[1].rw);
            Assert.Equal(new[] { 3.0, 2.0, 1.0 }, substrates[1].rb);
        }

        /// <summary>
        /// Compares doubles to within 1e-12, which absorbs rounding in sums such as 1.083 - 0.166
        /// giving 0.917.
        /// </summary>
        private sealed class Tolerance : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-12;

            /// <summary>
            /// A constant hash puts every value in one bucket, so Equals alone decides, as a
            /// tolerance comparer needs.
            /// </summary>
            public int GetHashCode(double obj) => 0;
        }
    }
}
