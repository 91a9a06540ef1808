/*
 * Checks the colour computation services against hand-computed values. It covers spectrum
 * conversion between weighting tables and wavelength grids, colour difference and CIE coordinates,
 * grading by tolerance evaluators, colour strength and depth, grey-scale rating, Adobe RGB and
 * undertone extrapolation. Spectra hold 43 values on the 360 to 780 nm grid in 10 nm steps. The
 * Lab and Reflectance helpers build inputs so each test states only the numbers that matter.
 * Computed doubles are compared to a set number of decimals or with DoubleComparer, while copied
 * or clamped values are compared exactly.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Abstractions.Enums.SpectrumConverterEnums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Evaluators;
using Selratia.Compute.SelveraConversion.Infrastructure;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Icc.Functions;
using Xunit;

namespace Enterprise.Tests
{
    public class ComputeTests
    {
        /// <summary>
        /// Chroma is sqrt(a² + b²), for example 4 for (53, 4, 0); the hue angle is passed as 0.
        /// </summary>
        private static LabChDto Lab(double l, double a, double b) =>
            new(l, a, b, System.Math.Sqrt(a * a + b * b), 0, IlluminantObserver.D65Ten);

        [Fact]
        public void Table6ToTable5AppliesTheBandpassMatrixAndInverseConvertUndoesIt()
        {
            // Ends: 1.083*1 - 0.083*2 = 0.917 and -0.083*2 + 1.083*3 = 3.083;
            // middle: -0.083*1 + 1.166*2 - 0.083*3 = 2.0.
            var converted = AstmTable6ToTable5Converter.Convert(new[] { 1.0, 2.0, 3.0 });
            // The 1e-12 tolerance absorbs the rounding of the matrix products, and InverseConvert
            // brings the converted values back to 1, 2 and 3.
            Assert.Equal(new[] { 0.917, 2.0, 3.083 }, converted, new DoubleComparer(1e-12));
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, AstmTable6ToTable5Converter.InverseConvert(converted), new DoubleComparer(1e-12));
        }

        [Fact]
        public void ClassicSpectrumFrom400NmIsMappedOntoThe360To780Grid()
        {
            var source = new double[31];
            // Each entry holds its own index, so a value in the result shows which source entry it
            // came from.
            for (var k = 0; k < 31; k++) source[k] = k;

            var result = SpectrumConverter.Convert(source, FirstWavelengthEnum.W400, SpectrumStepsEnum.TenNm, SpectrumLengthClassicEnum.ThirtyOne);

            // 360..400 repeat the first value, 410 is source[1], 690 is source[29], 700..780 repeat source[30].
            Assert.Equal(43, result.Length);
            // Index 4 is 400 nm (360 + 4·10), the first source wavelength, so it holds source[0];
            // index 42 is 780 nm.
            Assert.Equal(0, result[4]);
            Assert.Equal(1, result[5]);
            Assert.Equal(29, result[33]);
            Assert.Equal(30, result[42]);
        }

        [Fact]
        public void DeltaEIsTheEuclideanLabDistanceWithSplitComponents()
        {
            // (50,0,0) -> (53,4,0): dE = sqrt(3^2 + 4^2) = 5, dC = 4 - 0, dH = sqrt(25 - 9 - 16) = 0.
            var d = new DeltaECalculator().Calculate(Lab(50, 0, 0), Lab(53, 4, 0));
            Assert.Equal(5.0, d.DeltaE, 10);
            Assert.Equal(3.0, d.DeltaL, 10);
            Assert.Equal(4.0, d.DeltaA, 10);
            Assert.Equal(4.0, d.DeltaC, 10);
            Assert.Equal(0.0, d.DeltaH, 10);
        }

        [Theory]
        [InlineData(BandpassCorrectedState.Corrected)]
        [InlineData(BandpassCorrectedState.NotCorrected)]
        public void PerfectWhiteIsTheWhitePointOfTheWeightingTable(BandpassCorrectedState bandpass)
        {
            // R = 1 everywhere gives X = Xn, Y = Yn = 100, Z = Zn, so L* = 116 - 16 = 100 and a* = b* = 0.
            var white = new double[43];
            for (var i = 0; i < 43; i++) white[i] = 1.0;

            // Runs for both bandpass states, and each must give Y = 100 and L* = 100 to one
            // decimal.
            var cie = new CieCoordinateCalculator().CalculateFromArray(white, IlluminantObserver.D65Ten, bandpass);

            Assert.Equal(100.0, cie.Y, 1);
            Assert.Equal(100.0, cie.L, 1);
            Assert.Equal(0.0, cie.a, 1);
            Assert.Equal(0.0, cie.b, 1);
        }

        [Fact]
        public void DeltaEEvaluatorGradesTheDifferenceIntoTheLowestMatchingBand()
        {
            // dE = 5 lies in band 2 = [0, 6] but not in band 1 = [0, 2]; band 2 is above the pass index 1.
            var tolerance = new LimitToleranceDto
            {
                PassedIndex = 1,
                ToleranceValues = new[] { ToleranceValueDto.Create(0, 1, 2), ToleranceValueDto.Create(0, 2, 6) },
            };
            var evaluator = new EvaluatorDeltaE(new CieCoordinateCalculator(), new DeltaECalculator());

            var result = (IAttributeDouble)evaluator.Calculate(Lab(53, 4, 0), Lab(50, 0, 0), tolerance);

            Assert.Equal(5.0, result.ValueAsDouble!.Value, 10);
            Assert.Equal(2, result.EvaluationIndex);
            Assert.False(result.EvaluationPassed);
        }

        [Fact]
        public void HazeUnderAnIlluminantItIsNotDefinedForIsLeftUngraded()
        {
            // Haze is defined only for A/2° and C/2°; under D65/10° its value is NaN, which lies in no band.
            var tolerance = new LimitToleranceDto
            {
                PassedIndex = 1,
                ToleranceValues = new[] { ToleranceValueDto.Create(0, 1, 2), ToleranceValueDto.Create(0, 2, 6) },
            };
            // A flat transmittance spectrum of 0.5, used both over white and over black.
            var conditions = new MeasurementConditionsDto(SpectrumTypeEnum.Transmittance, MeasGeometryTypeEnum.D8Sci, MeasIlluminationTypeEnum.M0,
                AspecularAngleEnum.Diffuse, SpectrometerModelEnum.Simulator, "", BandpassCorrectedState.Corrected, null);
            var spectrum = new SpectrumDto(System.Linq.Enumerable.Repeat(0.5, 43).ToArray(), conditions);
            var measurement = MeasurementDto.CreateSingleOverWhiteAndOverBlack(spectrum, spectrum, null, null);
            // Both illuminants in the settings are D65/10°, under which haze has no definition.
            var settings = new EvaluationSettings(IlluminantObserver.D65Ten, IlluminantObserver.D65Ten,
                Selratia.Compute.Attributes.Abstractions.Enums.SpectrumEvaluationKind.Default, ColorDepthEnum.AUTO,
                KubelkaMunkBoundaryCondition.Opaque, 0, 1, 1, 1, 1);
            var evaluator = new EvaluatorCorrelatedHaze(new HazeCalculator(new CieCoordinateCalculator()));

            var result = (IAttributeDouble)evaluator.Calculate(measurement, settings, null, measurement, tolerance);

            // The NaN value gives a null index and a null pass flag, not a failed grade.
            Assert.True(double.IsNaN(result.ValueAsDouble!.Value));
            Assert.Null(result.EvaluationIndex);
            Assert.Null(result.EvaluationPassed);
        }

        [Fact]
        public void NormalPdfAtTheMeanIsOneOverSqrtTwoPiSigma()
        {
            // 1 / sqrt(2 * pi * 2^2) = 0.19947114...
            Assert.Equal(0.1994711402, new StatisticalFunctions().NormalPdf(3, 2, 3), 9);
        }

        private static SpectrumDto Reflectance(System.Func<int, double> value) =>
            new(System.Linq.Enumerable.Range(0, 43).Select(value).ToArray(),
                new MeasurementConditionsDto(SpectrumTypeEnum.Reflectance, MeasGeometryTypeEnum.D8Sce, MeasIlluminationTypeEnum.M0,
                    AspecularAngleEnum.Diffuse, SpectrometerModelEnum.Simulator, "", BandpassCorrectedState.Corrected, null));

        [Fact]
        public void Din55603SampleAtTwiceTheConcentrationWithTheStandardsColourHasHalfTheStrength()
        {
            // The sample needs concentration 2 for the colour the standard reaches with 1, so its strength is 1/2.
            var white = Reflectance(i => 0.9);
            // Reflects little below index 22, that is below 580 nm, and 0.6 from there on: a red.
            var red = Reflectance(i => i < 22 ? 0.08 : 0.6);
            // Standard and sample share the red spectrum, so only the numeric arguments separate
            // them. The result is in percent, so a strength of 1/2 reads as 50.
            var parameters = new ColorStrengthParametersDto(ColorDepthEnum.AUTO, red, red, white, IlluminantObserver.D65Ten,
                0, 1, 1, 2, 1, KubelkaMunkBoundaryCondition.Opaque);

            var result = new ColorStrengthDin55603V2003Dash01Calculator().Calculate(parameters);

            Assert.Equal(50.0, result.ColorStrength, 6);
        }

        [Fact]
        public void ColorDepthStrengthUnderIlluminantAIsTakenOnTheD65DepthCurves()
        {
            // The depth curves exist for C/2° and D65/10° only; other illuminants use D65/10°.
            var white = Reflectance(i => 0.9);
            var standard = Reflectance(i => i < 22 ? 0.08 : 0.6);
            // The sample reflects less than the standard in both parts of the spectrum, so the two
            // differ in strength.
            var sample = Reflectance(i => i < 22 ? 0.05 : 0.45);
            ColorStrengthParametersDto Parameters(IlluminantObserver io) => new(ColorDepthEnum.AUTO, standard, sample, white, io,
                0, 1, 1, 1, 1, KubelkaMunkBoundaryCondition.Opaque);

            // Each calculator runs under D65/10° and under A/10°. Equal depth level and strength
            // show that the A case is taken on the D65/10° curves.
            var d65 = new ColorStrengthColorDepthFatiCalculator().Calculate(Parameters(IlluminantObserver.D65Ten));
            var a = new ColorStrengthColorDepthFatiCalculator().Calculate(Parameters(IlluminantObserver.ATen));
            var ralletecD65 = new ColorStrengthRalletecCalculator().Calculate(Parameters(IlluminantObserver.D65Ten));
            var ralletecA = new ColorStrengthRalletecCalculator().Calculate(Parameters(IlluminantObserver.ATen));

            Assert.Equal(d65.ColorDepthLevel, a.ColorDepthLevel);
            Assert.Equal(d65.ColorStrength, a.ColorStrength, 9);
            Assert.Equal(ralletecD65.ColorStrength, ralletecA.ColorStrength, 9);
        }

        [Fact]
        public void MagentaAtHueAngle339IsBroughtToDepthOneWithAModerateFactor()
        {
            // Hue angle about 339° around the depth curves' centre, in the 328°..344° segment; the factor is about 1.19.
            var white = Reflectance(i => 0.9);
            // Reflectance is 0.1 up to 470 nm, 0.05 from 480 to 610 nm and 0.7 from 620 nm: blue
            // and red are reflected and green absorbed, which gives a magenta.
            var magenta = Reflectance(i => i < 12 ? 0.1 : i < 26 ? 0.05 : 0.7);

            // CorrFati gives the factor that brings this sample to depth 1 (ColorDepthEnum._1);
            // only a range around the expected 1.19 is asserted.
            var factor = new ColorDepthCalculator().CorrFati(IlluminantObserver.D65Ten, white, magenta, ColorDepthEnum._1,
                KubelkaMunkBoundaryCondition.Opaque);

            Assert.InRange(factor, 1.1, 1.3);
        }

        [Fact]
        public void GreyScaleIso105A05DividesTheHueTermByTheHueFactor()
        {
            // Same chroma 50, hue 90° against 106.26° (a,b = 0,50 and -14,48): dC = 0, so the
            // correction term is 0 and dH = sqrt(14^2 + 2^2) = sqrt(200). ISO 105-A05 divides dH by
            // 1 + (10·50/1000)^2 = 1.25, giving 11.31 and grade 1.5 (the chroma factor 2 would give 7.07
            // and grade 2).
            var calculator = new GreyScaleIso105A05Calculator(new DeltaECalculator());
            var target = new LabChDto(50, 0, 50, 50, 90, IlluminantObserver.D65Ten);
            var sample = new LabChDto(50, -14, 48, 50, 106.26, IlluminantObserver.D65Ten);

            var deltaEf = calculator.CalculateValue(target, sample);

            Assert.Equal(System.Math.Sqrt(200) / 1.25, deltaEf, 6);
            Assert.Equal(1.5, calculator.CalculateRating(deltaEf));
        }

        [Fact]
        public void AdobeRgbOfAColourOutsideTheGamutClampsTheNegativeChannelToZero()
        {
            // X,Y,Z = 10,40,10 (D65/2°) is a green beyond Adobe RGB: its linear red is
            // (2.04159·10 - 0.56501·40 - 0.34473·10) / 100 < 0, which the power curve cannot take.
            var calculator = new RGBCoordinateCalculator(null);
            var xyz = new CieCoordinatesDto(10, 40, 10, 0, 0, 0, 0, 0, 0, 0, IlluminantObserver.D65Two);

            // The negative linear red is clamped to 0, so IntR is 0 as well. The colour is flagged
            // out of gamut while green and blue stay within 0 to 1.
            var rgb = calculator.AdobeRgbFromXyz(xyz);

            Assert.Equal(0.0, rgb.r);
            Assert.Equal(0, rgb.IntR);
            Assert.True(rgb.IsOutOfGamut);
            Assert.InRange(rgb.g, 0.0, 1.0);
            Assert.InRange(rgb.b, 0.0, 1.0);
        }

        [Fact]
        public void SmartmatchUndertoneExtrapolatesAboveTheHighestLevelFromTheTopTwoLevels()
        {
            // Grey levels 10, 20 and 30 reflect 0.10, 0.20 and 0.40. A sample of 0.50 lies above
            // the highest level; extrapolating from levels 20 and 30 (0.02 per level) gives level
            // 35; the lowest pair (0.01 per level) would give level 50.
            SpectrumDto Grey(double r) => Reflectance(i => r);
            // Maps each grey level to its spectrum, flat at 0.10, 0.20 and 0.40 for levels 10, 20
            // and 30.
            var levels = new System.Collections.Generic.Dictionary<double, SpectrumDto>
            {
                [10] = Grey(0.10),
                [20] = Grey(0.20),
                [30] = Grey(0.40),
            };
            var calculator = new SmartmatchUndertoneCalculator(new CieCoordinateCalculator(), null, null, null, new DeltaECalculator());

            var result = calculator.Calculate(Grey(0.50), levels, new[] { 1.0, 1.0, 1.0 }, DeltaTypeEnum.CieLab, IlluminantObserver.D65Ten);

            Assert.Equal(35.0, result.SmartmatchLevel, 1);
        }

        /// <summary>
        /// Two doubles count as equal when they differ by at most the tolerance. GetHashCode
        /// returns 0 for every value, so values the comparer calls equal always share a hash, which
        /// hashing by value could not promise.
        /// </summary>
        private sealed class DoubleComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            private readonly double tolerance;
            public DoubleComparer(double tolerance) => this.tolerance = tolerance;
            public bool Equals(double x, double y) => System.Math.Abs(x - y) <= tolerance;
            public int GetHashCode(double obj) => 0;
        }
    }
}
