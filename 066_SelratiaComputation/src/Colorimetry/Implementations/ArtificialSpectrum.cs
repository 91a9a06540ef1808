using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.Numerics.Matrix;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

using System;
using Selratia.Domain.Interfaces.Computation;

/// <summary>
/// The artificial spectrum.
/// </summary>
public class ArtificialSpectrum : IArtificialSpectrum
{
    #region Constants and Fields

    /// <summary>
    ///     The light factory
    /// </summary>
    private static readonly ILightFactory LightFactory = new LightFactory();

    #endregion Constants and Fields
    /// <summary>
    /// Gets spectrum data corresponding to the specified L*a*b* color.
    /// The light has 31 data points (from 400 - 700 nm).
    /// </summary>
    /// <param name="cieL">L*</param>
    /// <param name="ciea">a*</param>
    /// <param name="cieb">b*</param>
    /// <param name="observer">Standard observer 2° or 10°</param>
    /// <param name="light">Standard illuminant: A | C | D50 | D55 | D65 | F2 | F7 | F11</param>
    /// <param name="glossIncluded">If true gloss is included in the spectral calculation.</param>
    /// <returns>
    /// Spectrum corresponding to the specified L*a*b* color.
    /// </returns>
    public double[] GetArtificialSpectrumFromLab(double cieL, double ciea, double cieb, int observer, string light, bool glossIncluded, BandpassCorrectedState bandpassCorrected)
    {
        // Fixed at 31 points; the light is built for the same length so its weighting tables line
        // up with the spectrum.
        double[] spectrum = new double[31];

        // The light is created per call from the spectrum length, so a length the factory cannot
        // serve fails here, before any colour work.
        var tempLight = LightFactory.GetInstance(spectrum.Length, observer, light, bandpassCorrected);
        this.ColorFromLab(cieL, ciea, cieb, spectrum, tempLight, glossIncluded, bandpassCorrected);

        return spectrum;
    }

    /// <summary>
    /// Gets spectrum data corresponding to the specified L*a*b* color.
    /// The light has the specified number of data points.
    /// </summary>
    /// <param name="cieL">L*</param>
    /// <param name="ciea">a*</param>
    /// <param name="cieb">b*</param>
    /// <param name="observer">Standard observer 2° or 10°</param>
    /// <param name="light">Standard illuminant: A | C | D50 | D55 | D65 | F2 | F7 | F11</param>
    /// <param name="glossIncluded">If true gloss is included in the spectral calculation.</param>
    /// <param name="dataPoints">The data points.</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>
    /// Spectrum corresponding to the specified L*a*b* color.
    /// </returns>
    public double[] GetArtificialSpectrumFromLab(double cieL, double ciea, double cieb, int observer, string light, bool glossIncluded, int dataPoints, BandpassCorrectedState bandpassCorrected)
    {
        // The length is passed on unchanged; SpectrumFromLab only fills 16, 31 or 36 points and
        // otherwise leaves this array all zero.
        double[] spectrum = new double[dataPoints];
        var compLight = LightFactory.GetInstance(spectrum.Length, observer, light, bandpassCorrected);
        this.ColorFromLab(cieL, ciea, cieb, spectrum, compLight, glossIncluded, bandpassCorrected);

        return spectrum;
    }

    /// <summary>
    /// Gets spectrum data corresponding to the specified L*C*h color.
    /// The light has 31 data points (from 400 - 700 nm).
    /// </summary>
    /// <param name="cieL">L*</param>
    /// <param name="cieC">Chroma</param>
    /// <param name="cieh">h* (degrees)</param>
    /// <param name="observer">Standard observer 2° or 10°</param>
    /// <param name="light">Standard illuminant: A | C | D50 | D55 | D65 | F2 | F7 | F11</param>
    /// <param name="glossIncluded">If true gloss is included in the spectral calculation.</param>
    /// <returns>Spectrum corresponding to the specified L*C*h color.</returns>
    public double[] GetArtificialSpectrumFromLCh(double cieL, double cieC, double cieh, int observer, string light, bool glossIncluded, BandpassCorrectedState bandpassCorrected)
    {
        double[] spectrum = new double[31];

        var tempLight = LightFactory.GetInstance(spectrum.Length, observer, light, bandpassCorrected);
        this.ColorFromLCh(cieL, cieC, cieh, spectrum, tempLight, glossIncluded, bandpassCorrected);

        return spectrum;
    }

    /// <summary>
    /// Gets spectrum data corresponding to the specified L*C*h color.
    /// The light has the specified number of data points.
    /// </summary>
    /// <param name="cieL">L*</param>
    /// <param name="cieC">Chroma</param>
    /// <param name="cieh">h* (degrees)</param>
    /// <param name="observer">Standard observer 2° or 10°</param>
    /// <param name="light">Standard illuminant: A | C | D50 | D55 | D65 | F2 | F7 | F11</param>
    /// <param name="glossIncluded">If true gloss is included in the spectral calculation.</param>
    /// <param name="dataPoints">The data points.</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>Spectrum corresponding to the specified L*C*h color.</returns>
    public double[] GetArtificialSpectrumFromLCh(
        double cieL,
        double cieC,
        double cieh,
        int observer,
        string light,
        bool glossIncluded,
        int dataPoints,
        BandpassCorrectedState bandpassCorrected)
    {
        double[] spectrum = new double[dataPoints];
        var compLight = LightFactory.GetInstance(spectrum.Length, observer, light, bandpassCorrected);
        this.ColorFromLCh(cieL, cieC, cieh, spectrum, compLight, glossIncluded, bandpassCorrected);

        return spectrum;
    }

    /// <summary>
    /// Gets color from CIELAB.
    /// </summary>
    /// <param name="cieL">The cie L.</param>
    /// <param name="ciea">The a*.</param>
    /// <param name="cieb">The b*.</param>
    /// <param name="spectrum">The Y-values.</param>
    /// <param name="light">The light.</param>
    /// <param name="gloss">The gloss.</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>The calculated xyz.</returns>
    public IColorCoordinate ColorFromLab(
        double cieL,
        double ciea,
        double cieb,
        double[] spectrum,
        ILight light,
        bool gloss,
        BandpassCorrectedState bandpassCorrected)
    {
        // Slots 3 and 4 hold C* and h; they are zeroed so SpectrumFromLab uses a* and b* as given
        // rather than rebuilding them from chroma and hue.
        double[] labCh = new double[5];
        labCh[0] = cieL;
        labCh[1] = ciea;
        labCh[2] = cieb;
        labCh[3] = 0;
        labCh[4] = 0;

        // The spectrum is filled in place first; the coordinate below is then computed from the
        // filled array.
        this.SpectrumFromLab(labCh, light, gloss, spectrum, bandpassCorrected);

        // ReSharper disable once TooWideLocalVariableScope
        IColorCoordinate coordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(spectrum, light, gloss, bandpassCorrected);

        return coordinate;
    }

    /// <summary>
    /// Gets color from CIE L*C*h
    /// </summary>
    /// <param name="cieL">The cie L.</param>
    /// <param name="cieC">The cie C.</param>
    /// <param name="cieh">The cie h.</param>
    /// <param name="spectrum">The Y-values.</param>
    /// <param name="light">The light.</param>
    /// <param name="gloss">The gloss.</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>The calculated xyz.</returns>
    public IColorCoordinate ColorFromLCh(
        double cieL,
        double cieC,
        double cieh,
        double[] spectrum,
        ILight light,
        bool gloss,
        BandpassCorrectedState bandpassCorrected)
    {
        // 6.2831853 is 2π, so h in degrees becomes radians; for example C*=10, h=90 gives a*≈0,
        // b*≈10.
        double ciea = cieC * Math.Cos(6.2831853 * cieh / 360.0);
        double cieb = cieC * Math.Sin(6.2831853 * cieh / 360.0);

        return this.ColorFromLab(cieL, ciea, cieb, spectrum, light, gloss, bandpassCorrected);
    }

    #region Methods


    /// <summary>
    /// Fills the spectrum with a three-band spectrum matching the given L*a*b* (or L*C*h) values.
    /// </summary>
    /// <param name="labCh">
    /// L*, a*, b*, C* and h values.
    /// </param>
    /// <param name="light">The light.</param>
    /// <param name="gloss">Specify if gloss is included or not.</param>
    /// <param name="spectrum">
    /// The spectrum to fill; supported lengths are 16, 31 and 36.
    /// </param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>
    /// The number of data points, or its negative value if the length is not supported.
    /// </returns>
    public int SpectrumFromLab(double[] labCh, ILight light, bool gloss, double[] spectrum, BandpassCorrectedState bandpassCorrected)
    {
        var numsam = spectrum.Length;

        var up = new int[4];
        switch (numsam)
        {
            case 36:
                up[0] = 0;
                // For 36 points the bands are 0–11, 12–21 and 22–35; the 31 and 16 alternatives in
                // this ternary never apply inside this case.
                up[1] = numsam == 31 ? 10 : numsam == 16 ? 5 : 12;
                up[2] = numsam == 31 ? 20 : numsam == 16 ? 10 : 22;
                up[3] = numsam;
                break;

            case 31:
            case 16:
                up[0] = 0;
                // The spectrum is split into three contiguous bands: 0–9, 10–19, 20–30 for 31
                // points, and 0–4, 5–9, 10–15 for 16 points.
                up[1] = numsam == 31 ? 10 : numsam == 16 ? 5 : 12;
                up[2] = numsam == 31 ? 20 : numsam == 16 ? 10 : 22;
                up[3] = numsam;
                break;
            // Any other length is reported as a negative count and the spectrum is left untouched,
            // so callers must check the sign.
            default: return -numsam;
        }

        // C* and h are used only when a* and b* are both exactly zero; any nonzero a* or b* wins.
        if (labCh[1].Equals(0) && labCh[2].Equals(0))
        {
            if (labCh[3] > 0 || labCh[4] > 0)
            {
                labCh[1] = labCh[3] * Math.Cos(6.2831853 * labCh[4] / 360.0);
                labCh[2] = labCh[3] * Math.Sin(6.2831853 * labCh[4] / 360.0);
            }
        }

        // acol holds the target X, Y, Z; vmat holds the X, Y, Z of each unit band; rmat becomes
        // the inverse of vmat.
        double[] acol = { 0, 0, 0 };
        double[] amat = { 0, 0, 0 };
        ////numsam = 16, 31, 36
        var vmat = new[]
                       {
                           new double[3],
                           new double[3],
                           new double[3]
                       };

        var cmat = new[]
                       {
                           new double[3],
                           new double[3],
                           new double[3]
                       };

        var rmat = new[]
                       {
                           new double[3],
                           new double[3],
                           new double[3]
                       };


        //// CIE L*a*b* -> X
        if (((labCh[1] / 500.0) + (labCh[0] / 116.0) + (16 / 116.0))
            > Math.Pow(0.0088856, 0.33333333))
        {
            // Inverse of the CIELAB cube-root branch, scaled by the illuminant white point;
            // 0.0088856 is the CIELAB threshold, so its cube root sets where the cubic part
            // starts.
            acol[0] = Math.Pow((labCh[1] / 500.0) + (labCh[0] / 116.0) + (16 / 116.0), 3.0) * light.Norm[0];
        }
        else
        {
            // Linear branch for very dark values, with 7.78704 as the linear slope.
            acol[0] = ((labCh[1] / 500.0) + (labCh[0] / 116.0)) * (light.Norm[0] / 7.78704);
        }

        if (acol[0] < 0)
        {
            // Negative tristimulus values are clamped to zero, so colours outside this range are
            // not reproduced exactly.
            acol[0] = 0;
        }

        //// CIE L*a*b* -> Y
        if (((labCh[0] + 16) / 116.0) > Math.Pow(0.0088856, 0.33333333))
        {
            acol[1] = Math.Pow((labCh[0] + 16) / 116.0, 3) * light.Norm[1];
        }
        else
        {
            acol[1] = (labCh[0] / 116.0) * (light.Norm[1] / 7.78704);
        }

        if (acol[1] < 0)
        {
            acol[1] = 0;
        }

        //// CIE L*a*b* -> Z
        if (((labCh[0] / 116.0) + (16 / 116.0) - (labCh[2] / 200.0))
            > Math.Pow(0.0088856, 0.33333333))
        {
            acol[2] = Math.Pow((labCh[0] / 116.0) + (16 / 116.0) - (labCh[2] / 200.0), 3)
                      * light.Norm[2];
        }
        else
        {
            acol[2] = ((labCh[0] / 116.0) - (labCh[2] / 200.0)) * (light.Norm[2] / 7.78704);
        }

        if (acol[2] < 0)
        {
            acol[2] = 0;
        }

        //// fill the color (value) matrix

        int n;
        for (var c = 0; c < 3; c++)
        {
            for (n = 0; n < numsam; n++)
            {
                // The whole spectrum is cleared before each band so only band c is 1.0 when its
                // tristimulus response is measured.
                spectrum[n] = 0;
            }

            for (n = up[c]; n < up[c + 1]; n++)
            {
                spectrum[n] = 1.0;
            }

            // Column c of vmat becomes the X, Y, Z of a unit reflectance in band c alone.
            var coordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(spectrum, light, gloss, bandpassCorrected);
            vmat[0][c] = coordinate.X;
            vmat[1][c] = coordinate.Y;
            vmat[2][c] = coordinate.Z;
        }

        //// do matrix inversion
        int inv;
        // vmat is inverted column by column: each pass solves vmat·x = e_inv, and x becomes column
        // inv of rmat.
        for (inv = 0; inv < 3; inv++)
        {
            for (var i = 0; i < 3; i++)
            {
                amat[i] = 0;
                for (var j = 0; j < 3; j++)
                {
                    // cmat is refilled from vmat on every pass, since the solver may overwrite its
                    // matrix.
                    cmat[j][i] = vmat[j][i];
                }
            }

            amat[inv] = 1;

            Simq.CalculateSimq(cmat, amat, 3);

            for (n = 0; n < 3; n++)
            {
                rmat[n][inv] = amat[n];
            }
        }

        //// * matrix inversion

        //// fill the spectrum
        for (var c = 0; c < 3; c++)
        {
            var spec = 0.0;
            for (n = 0; n < 3; n++)
            {
                // Band reflectance = rmat · (X, Y, Z), so the three flat bands together reproduce
                // the target tristimulus values.
                spec += rmat[c][n] * acol[n];
            }

            // Each band is flat; values may exceed 1 or be negative for colours the three bands
            // cannot reach, since nothing clamps them.
            for (n = up[c]; n < up[c + 1]; n++)
            {
                spectrum[n] = spec;
            }
        }

        return numsam;
    }

    /// <summary>
    /// Smooths the spectrum using a weighted moving average.
    /// This defaults to a smoothing width of '4' for spectrums with at least 20 values, '3' otherwise.
    /// </summary>
    /// <param name="values">Spectrum.</param>
    /// <returns>Smoothed spectrum.</returns>
    public double[] SmoothSpectrum(double[] values)
    {
        // Below 20 points a narrower window is used, so short spectra such as 16 points are not
        // blurred as much.
        int width = values.Length < 20 ? 3 : 4;
        return this.SmoothSpectrum(values, width);
    }

    /// <summary>
    /// Smooths the spectrum using a weighted moving average.
    /// </summary>
    /// <param name="values">Spectrum.</param>
    /// <param name="smoothWidth">Width of the smoothing.</param>
    /// <returns>
    /// Smoothed spectrum.
    /// </returns>
    public double[] SmoothSpectrum(double[] values, int smoothWidth)
    {
        var smoothedValues = new double[values.Length];
        for (int index = 0; index < values.Length; index++)
        {
            // The window is cut at the array ends instead of padded, so edge points average fewer
            // neighbours.
            Int32 lowerIndex = Math.Max(0, index - smoothWidth);
            Int32 upperIndex = Math.Min(index + smoothWidth, values.Length - 1);

            double weightSum = 0;
            double sum = 0;
            for (Int32 neighborIndex = lowerIndex; neighborIndex <= upperIndex; neighborIndex++)
            {
                // Weight falls as 2/(distance+1): 2 at the centre, 1 at distance 1, about 0.67 at
                // distance 2.
                var weight = 2.0 / (Math.Abs(index - neighborIndex) + 1.0);

                sum += values[neighborIndex] * weight;
                weightSum += weight;
            }

            // Dividing by the summed weights keeps a flat spectrum unchanged, including at the
            // truncated edges.
            smoothedValues[index] = sum / weightSum;
        }
        return smoothedValues;
    }

    /// <summary>
    /// Gets an artificial spectrum from LAB which smoothened and fits the L*a*b* precisely.
    /// </summary>
    /// <param name="cieL">L*</param>
    /// <param name="ciea">a*</param>
    /// <param name="cieb">b*</param>
    /// <param name="observer">The observer.</param>
    /// <param name="light">The light.</param>
    /// <param name="glossIncluded">If true gloss is included in the spectral calculation.</param>
    /// <param name="valuesCount">The number of spectral values.</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>The smoothed spectrum, or the unsmoothed one if the smoothed spectrum does not fit.</returns>
    public double[] GetSmoothArtificialSpectrumFromLab(
        double cieL,
        double ciea,
        double cieb,
        int observer,
        string light,
        bool glossIncluded,
        int valuesCount,
        BandpassCorrectedState bandpassCorrected)
    {
        double[] artificialSpectrumPerfect = this.GetArtificialSpectrumFromLab(
            cieL,
            ciea,
            cieb,
            observer,
            light,
            glossIncluded,
            valuesCount,
            bandpassCorrected);
        // Width is a quarter of the length, for example 7 for 31 points, which blurs much more
        // than the default SmoothSpectrum width.
        double[] spectrumSmoothed = this.SmoothSpectrum(artificialSpectrumPerfect, artificialSpectrumPerfect.Length / 4);
        var iLight = LightFactory.GetInstance(valuesCount, observer, light, bandpassCorrected);
        var colorCoordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(spectrumSmoothed, iLight, glossIncluded, bandpassCorrected);
        double deltaL = colorCoordinate.L - cieL;
        double deltaa = colorCoordinate.a - ciea;
        double deltab = colorCoordinate.b - cieb;

        // Smoothing shifts the colour, so the measured error is passed back as an offset to pull
        // the smoothed spectrum onto the target; clipping is off here.
        spectrumSmoothed = this.ApplyOffsets(
            spectrumSmoothed,
            -deltaL,
            -deltaa,
            -deltab,
            0,
            0,
            light,
            observer,
            glossIncluded,
            false,
            bandpassCorrected);
        var coordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(spectrumSmoothed, iLight, glossIncluded, bandpassCorrected);
        deltaL = coordinate.L - cieL;
        deltaa = coordinate.a - ciea;
        deltab = coordinate.b - cieb;
        var targetDeltaLab = Math.Sqrt(deltaL * deltaL + deltaa * deltaa + deltab * deltab);

        // The smoothed result is used only if it lands within ΔE 0.1 of the target; otherwise the
        // exact three-band spectrum is returned.
        if (targetDeltaLab > 0.1)
        {
            return artificialSpectrumPerfect;
        }

        return spectrumSmoothed;
    }

    /// <summary>
    /// Gets an artificial spectrum from LCh which smoothened and fits the LCh precisely.
    /// </summary>
    /// <param name="cieL">L*</param>
    /// <param name="cieC">Chroma</param>
    /// <param name="h">Hue (degrees)</param>
    /// <param name="observer">The observer.</param>
    /// <param name="light">The light.</param>
    /// <param name="glossIncluded">If true gloss is included in the spectral calculation.</param>
    /// <param name="valuesCount">The number of spectral values.</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>The smoothed spectrum, or the unsmoothed one if the smoothed spectrum does not fit.</returns>
    public double[] GetSmoothArtificialSpectrumFromLCh(double cieL, double cieC, double h, int observer, string light, bool glossIncluded, int valuesCount, BandpassCorrectedState bandpassCorrected)
    {
        var a = ColorCoordinateCalculator.GetA(cieC, h);
        var b = ColorCoordinateCalculator.GetB(cieC, h);

        return this.GetSmoothArtificialSpectrumFromLab(cieL, a, b, observer, light, glossIncluded, valuesCount, bandpassCorrected);
    }

    /// <summary>
    /// Applies the offsets.
    /// </summary>
    /// <param name="yValues">The y values.</param>
    /// <param name="lOff">The l offset.</param>
    /// <param name="aOff">The a offset.</param>
    /// <param name="bOff">The b offset.</param>
    /// <param name="cOff">The c offset.</param>
    /// <param name="hOff">The h offset.</param>
    /// <param name="light">The light.</param>
    /// <param name="observer">The observer.</param>
    /// <param name="glossIncluded">if set to <c>true</c> [gloss included].</param>
    /// <param name="clipping">if set to <c>true</c> clipping removes all values above 1.1 and below 0.0.</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>
    /// The offset spectrum values.
    /// </returns>
    public double[] ApplyOffsets(
        double[] yValues,
        double lOff,
        double aOff,
        double bOff,
        double cOff,
        double hOff,
        string light,
        int observer,
        bool glossIncluded,
        bool clipping,
        BandpassCorrectedState bandpassCorrected)
    {
        // Test whether all offsets are 0. Then there's no need to continue.
        if (Math.Abs(lOff) <= 0.000001 &&
            Math.Abs(aOff) <= 0.000001 &&
            Math.Abs(bOff) <= 0.000001 &&
            Math.Abs(cOff) <= 0.000001 &&
            Math.Abs(hOff) <= 0.000001)
        {
            // Returns the same array instance, not a copy, when there is nothing to apply.
            return yValues;
        }

        var interpolatedSpectrum = new double[yValues.Length];
        var iLight = LightFactory.GetInstance(yValues.Length, observer, light, bandpassCorrected);
        var coordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(yValues, iLight, glossIncluded, bandpassCorrected);

        // Calculate initial interpolated values
        var initialArtificialSpectrumValues = this.GetArtificialSpectrumFromLab(coordinate.L,
            coordinate.a,
            coordinate.b,
            observer,
            light,
            glossIncluded,
            bandpassCorrected);
        // Artificial spectra are always built at 31 points and then resampled; lengths other than
        // 16, 31 or 36 give null and fail at the indexing below.
        initialArtificialSpectrumValues = ConvertSpectrum(initialArtificialSpectrumValues, yValues.Length);

        var totalDeltaL = 0.0;
        var totalDeltaa = 0.0;
        var totalDeltab = 0.0;
        var totalDeltaC = 0.0;
        var totalDeltaH = 0.0;
        var targetDeltaLab = Double.MaxValue;

        var numberOfIterations = 0;
        // Runs at most 10 rounds and stops early once the result is within 0.001 of the requested
        // shift.
        while (numberOfIterations < 10 && targetDeltaLab > 0.001)
        {
            // Copy the original spectrum
            Array.Copy(yValues, interpolatedSpectrum, yValues.Length);

            // Determine the target values
            var targetL = coordinate.L + lOff - totalDeltaL;
            // The accumulated overshoot from earlier rounds is taken off the target, so the next
            // round aims past the target by the amount it missed.
            var targetA = coordinate.a + aOff - totalDeltaa;
            var targetB = coordinate.b + bOff - totalDeltab;

            if (Math.Abs(cOff) >= 0.000001 || Math.Abs(hOff) >= 0.000001)
            {
                var targetC = ColorCoordinateCalculator.GetC(targetA, targetB) + cOff - totalDeltaC;
                var targetH = ColorCoordinateCalculator.GetLowerH(targetA, targetB) + hOff - totalDeltaH;

                targetA = ColorCoordinateCalculator.GetA(targetC, targetH);
                targetB = ColorCoordinateCalculator.GetB(targetC, targetH);
            }

            // Generate the corresponding spectrum
            var tartgetArtificialSpectrumValues = this.GetArtificialSpectrumFromLab(targetL, targetA, targetB, observer, light, glossIncluded, bandpassCorrected);
            tartgetArtificialSpectrumValues = ConvertSpectrum(tartgetArtificialSpectrumValues, yValues.Length);

            // Differential between target spectrum and initial spectrum
            var deltaspectrum = new double[initialArtificialSpectrumValues.Length];
            for (int counter = 0; counter < interpolatedSpectrum.Length; counter++)
            {
                // Only the difference between two artificial spectra is applied, so the shape of
                // the input spectrum is kept and just shifted by the colour change.
                deltaspectrum[counter] = tartgetArtificialSpectrumValues[counter] - initialArtificialSpectrumValues[counter];
            }

            // The difference is smoothed so the steps between the three flat bands do not show as
            // jumps in the result.
            deltaspectrum = this.SmoothSpectrum(deltaspectrum);

            // Apply deltas to interpolated spectrum
            for (int counter = 0; counter < interpolatedSpectrum.Length; counter++)
            {
                interpolatedSpectrum[counter] = interpolatedSpectrum[counter] + deltaspectrum[counter];
            }

            if (clipping)
            {
                // Remove all...
                for (int counter = 0; counter < interpolatedSpectrum.Length; counter++)
                {
                    // ... value above 1.1 and ...
                    interpolatedSpectrum[counter] = Math.Min(1.10, interpolatedSpectrum[counter]);

                    // ... all values below 0.
                    interpolatedSpectrum[counter] = Math.Max(0.00, interpolatedSpectrum[counter]);
                }
            }

            // Now check whether the difference to targetLab is small enough
            var centralCoordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(interpolatedSpectrum, iLight, glossIncluded, bandpassCorrected);

            // If color distance is not yet small enough update totalDelta
            totalDeltaL += centralCoordinate.L - coordinate.L - lOff;

            if (Math.Abs(cOff) <= 0.000001 && Math.Abs(hOff) <= 0.000001)
            {
                // LAB version
                totalDeltaa += centralCoordinate.a - coordinate.a - aOff;
                totalDeltab += centralCoordinate.b - coordinate.b - bOff;
                totalDeltaC = 0;
                totalDeltaH = 0;
                targetDeltaLab = Math.Sqrt(
                    ((centralCoordinate.L - coordinate.L - lOff) * (centralCoordinate.L - coordinate.L - lOff))
                    + ((centralCoordinate.a - coordinate.a - aOff) * (centralCoordinate.a - coordinate.a - aOff))
                    + ((centralCoordinate.b - coordinate.b - bOff) * (centralCoordinate.b - coordinate.b - bOff)));
            }
            else
            {
                // LCH version
                totalDeltaa = 0;
                totalDeltab = 0;
                totalDeltaC += centralCoordinate.C - coordinate.C - cOff;
                // Hue differences are not wrapped at 360°, so a shift across 0° shows up as a
                // large error here.
                totalDeltaH += centralCoordinate.h - coordinate.h - hOff;
                targetDeltaLab =
                    Math.Sqrt(((centralCoordinate.L - coordinate.L - lOff) * (centralCoordinate.L - coordinate.L - lOff))
                              + ((centralCoordinate.C - coordinate.C - cOff) * (centralCoordinate.C - coordinate.C - cOff))
                              + ((centralCoordinate.h - coordinate.h - hOff) * (centralCoordinate.h - coordinate.h - hOff)));
            }

            numberOfIterations++;
        }

        return interpolatedSpectrum;
    }

    /// <summary>
    /// Applies the offsets.
    /// </summary>
    /// <param name="yValues">The y values.</param>
    /// <param name="lOff">The l offset.</param>
    /// <param name="aOff">The a offset.</param>
    /// <param name="bOff">The b offset.</param>
    /// <param name="cOff">The c offset.</param>
    /// <param name="hOff">The h offset.</param>
    /// <param name="light">The light.</param>
    /// <param name="observer">The observer.</param>
    /// <param name="glossIncluded">if set to <c>true</c> [gloss included].</param>
    /// <param name="bandpassCorrected">The bandpass correction state.</param>
    /// <returns>
    /// The offset spectrum values.
    /// </returns>
    public double[] ApplyOffsets(double[] yValues, double lOff, double aOff, double bOff, double cOff, double hOff, string light, int observer, bool glossIncluded, BandpassCorrectedState bandpassCorrected)
    {
        return this.ApplyOffsets(yValues, lOff, aOff, bOff, cOff, hOff, light, observer, glossIncluded, true, bandpassCorrected);
    }

    /// <summary>
    /// Converts a 31-dimension spectrum to the target spectrum data point count.
    /// If the conversion is not defined for the target spectrum, null is returned.
    /// </summary>
    /// <param name="spectrum">The 31-dimension spectrum.</param>
    /// <param name="targetLength">The target data point count.</param>
    /// <returns>The converted spectrum.</returns>
    protected static double[] ConvertSpectrum(double[] spectrum, int targetLength)
    {
        if (targetLength == 31)
        {
            // Returns the input array itself for 31 points, not a copy.
            return spectrum;
        }

        double[] retSpectrum = null;

        if (targetLength == 16)
        {
            retSpectrum = new double[16];
            // Takes every second point from 31 values, i = 0..30, giving exactly 16.
            for (var i = 0; i < 31; i += 2)
            {
                retSpectrum[i / 2] = spectrum[i];
            }
        }

        if (targetLength == 36)
        {
            retSpectrum = new double[36];
            // The 31 values go to slots 2–32; the first value is repeated twice before them and
            // the last value three times after them, filling 36.
            retSpectrum[0] = spectrum[0];
            retSpectrum[1] = spectrum[0];
            Array.Copy(spectrum, 0, retSpectrum, 2, 31);
            retSpectrum[33] = spectrum[30];
            retSpectrum[34] = spectrum[30];
            retSpectrum[35] = spectrum[30];
        }

        // Null for any length other than 16, 31 or 36.
        return retSpectrum;
    }
    #endregion Methods
}
