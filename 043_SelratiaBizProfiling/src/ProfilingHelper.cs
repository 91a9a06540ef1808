/*
 * Builds and applies a per-wavelength linear correction that maps one instrument's spectra onto a
 * master instrument's scale. CalculateProfile pairs the profile's calibration measurements with
 * those of its master profile by list position. It fills alpha (offset), beta (gain) and
 * wavelengthShift arrays, choosing the method by how many pairs there are. GetProfiledSpectrum
 * then applies those three arrays to a new source spectrum. All three arrays are indexed by
 * wavelength position on the profile's grid.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Numerics.Interpolation;
using Selratia.Computation.Numerics.LinearRegression;
using Selratia.Computation.SpectrumCalc;
using Selratia.Framework.Collections;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Profiling;

public class ProfilingHelper
{
    /// <summary>
    /// Applys the profiler equation y_prof[i] = alpha[i] + beta[i] * y_source[i+wavelengthShift[i]]
    /// </summary>
    public static double[] GetProfiledSpectrum(double [] sourceSpectrum, double[] alpha, double[] beta, double[] wavelengthShift)
    {
        SpectrumFormat sourceFormat = SpectrumHelper.GetSpectrumFormat(sourceSpectrum);
        SpectrumFormat profilerFormat = SpectrumHelper.GetSpectrumFormat(alpha);
        // The source is converted to the format derived from alpha, so index i lines up with
        // alpha, beta and wavelengthShift.
        double[] spectrum = SpectrumHelper.ConvertSpectrumFormat(sourceSpectrum, sourceFormat, profilerFormat);
        double[] profiledSpectrum = new double[spectrum.Length];
        
        for (int i = 0; i < spectrum.Length; i++)
        {
            // A negative shift at the first point would read spectrum[-1], so the point is
            // corrected without a shift.
            if (i == 0 && wavelengthShift[i] < 0)
            {
                profiledSpectrum[i] = alpha[i] + beta[i] * spectrum[i];
                continue;
            }

            // A positive shift at the last point would read past the end, so it is corrected
            // without a shift.
            if (i == spectrum.Length - 1 && wavelengthShift[i] > 0)
            {
                profiledSpectrum[i] = alpha[i] + beta[i] * spectrum[i];
                continue;
            }

            if (Math.Abs(wavelengthShift[i] - 0) < 0.0000001)
            {
                profiledSpectrum[i] = alpha[i] + beta[i] * spectrum[i];
                continue;
            }
            
            //linear interpolate
            double xProfiler = SpectrumHelper.GetXAt(profilerFormat, i);
            // Only the neighbour on the side of the shift's sign is used. Example: step 10, shift
            // 2.5, spectrum[i]=100, spectrum[i+1]=120 gives slope 20/10=2 and intZero
            // 100+2*2.5=105. Shifts larger than one step extrapolate along that line.
            double newWave = xProfiler + Math.Sign(wavelengthShift[i]) * profilerFormat.Step;
            double slope = (spectrum[i + (int)(Math.Sign(wavelengthShift[i]))] - spectrum[i]) / (newWave - xProfiler);
            double intZero = spectrum[i] + slope * (wavelengthShift[i]);
            profiledSpectrum[i] = alpha[i] + beta[i] * intZero;
            // Negative corrected values are clamped to zero, but only on this interpolating path.
            if (profiledSpectrum[i] < 0) profiledSpectrum[i] = 0;
        }

        return profiledSpectrum;
    }
    
    /// <summary>
    /// Output arrays are sized from the profile's ValuesCount. Spectra are indexed directly by
    /// wavelength index, so each must hold at least that many values. Mismatched pair counts throw.
    /// </summary>
    public static void CalculateProfile(ISpectrometerProfile profile, out double[] alpha, out double[] beta, out double[] wavelengthShift)
    {
        IList<ISpectrumMeas> masterMeasList = profile.MasterProfile.CalibrationMeasurements;
        IList<ISpectrumMeas> instrumentMeasList = profile.CalibrationMeasurements;

        int noOfWavelengths = profile.SpectrumConditions.SpectrumConditionsRow.ValuesCount;
        double startX = profile.SpectrumConditions.SpectrumConditionsRow.FirstValue;
        double resolution = profile.SpectrumConditions.SpectrumConditionsRow.Step;
        
        alpha = new double[noOfWavelengths];
        beta = new double[noOfWavelengths];
        wavelengthShift = new double[noOfWavelengths];

        if (masterMeasList.Count == 1 && instrumentMeasList.Count == 1)
        {
            //Single measurements means just observe indivilal wavelength absorbtion
            for (int i = 0; i < noOfWavelengths; i++)
            {
                // With one pair, beta stays 1 and alpha is the master minus instrument value;
                // wavelengthShift stays all zero.
                alpha[i] = masterMeasList[0].OverWhiteSpectrum.GetSpectrum(sequence:1).YData[i] - instrumentMeasList[0].OverWhiteSpectrum.GetSpectrum(1).YData[i];
                beta[i] = 1;
            }

            return;
        }

        // Two pairs give gain and offset per wavelength with no shift search. Equal values of yi1
        // and yi2 divide by zero.
        if (masterMeasList.Count == 2 && instrumentMeasList.Count == 2)
        {
            for (int i = 0; i < noOfWavelengths; i++)
            {
                double y2 = masterMeasList[1].OverWhiteSpectrum.GetSpectrum(1).YData[i];
                double yi2 = instrumentMeasList[1].OverWhiteSpectrum.GetSpectrum(1).YData[i];

                double y1 = masterMeasList[0].OverWhiteSpectrum.GetSpectrum(1).YData[i];
                double yi1 = instrumentMeasList[0].OverWhiteSpectrum.GetSpectrum(1).YData[i];
                
                // beta here is the ratio of the master difference to the instrument difference of
                // the two measurements.
                beta[i] = (y2 - y1) / (yi2 - yi1);
                // Example: y1=10, y2=50, yi1=20, yi2=40 gives beta=40/20=2 and alpha=50-80=-30, so
                // instrument 20 maps to 10 and 40 maps to 50.
                alpha[i] = y2 - beta[i] * yi2;
            }

            return;
        }

        if (masterMeasList.Count == instrumentMeasList.Count)
        {
            // Equal counts other than one or two pairs go to the regression, which also searches a
            // shift per wavelength.
            CalcLinearRegressionProfile(alpha, beta, wavelengthShift, masterMeasList, instrumentMeasList, noOfWavelengths, startX, resolution);
            CalcLinearRegressionProfile(alpha, beta, wavelengthShift, masterMeasList, instrumentMeasList, noOfWavelengths, startX, resolution);
            return;
        }
        
        // Reached only when the two lists differ in length.
        throw new ApplicationException("Number of master and instrument measurements are not equal");

    }

    /// <summary>
    /// Resamples every instrument spectrum onto a fine 0.5 grid starting 3 below startX. For each
    /// wavelength it then fits gain and offset at 13 candidate offsets and keeps the fit with the
    /// smallest squared error.
    /// </summary>
    private static void CalcLinearRegressionProfile(double[] alpha, double[] beta, double[] wavelengthShift,
        IList<ISpectrumMeas> masterMeas, IList<ISpectrumMeas> instrumentMeas, int noOfWavelengths, double startX,
        double resolution)
    {
        // At resolution 10, each wavelength gap spans 20 fine steps; any other resolution uses 40.
        // The 12 extra points add 3 units of margin on each side. Example: resolution 10 and 31
        // wavelengths give 601+12=613 points.
        int numOfSpectralPointsInResponse = (int)(Math.Abs(resolution - 10) < 0.0000001 ? 20 * (noOfWavelengths - 1) + 1 : 40 * (noOfWavelengths - 1) + 1);
        numOfSpectralPointsInResponse += 12;
        double[] responseX = new double[numOfSpectralPointsInResponse];
        for (int i = 0; i < numOfSpectralPointsInResponse; i++)
        {
            responseX[i] = startX - 3 + i * 0.5; //Response from master has step size 0.5
        }

        // Rows are sized by master count but filled per instrument measurement, which relies on
        // the caller's equal-count check.
        double[][] instResponseNewX = JaggedArrayHelper.NewJaggedDoubleArray(masterMeas.Count,
            numOfSpectralPointsInResponse);

        //Resample measured responses
        for (int instIndex = 0; instIndex < instrumentMeas.Count; instIndex++)
        {
            double[] sampleSpectrum =
                instrumentMeas[instIndex].OverWhiteSpectrum.GetSpectrum(sequence: 1).YData;
            double[] xDataInstSample = SpectrumHelper.GetXData(sampleSpectrum);
            instResponseNewX[instIndex] =
                LagrangeInterpolation.Interpolate(xDataInstSample,
                    sampleSpectrum, responseX);
        }

        // Master values stay on the original grid and are read by wavelength index, while
        // instrument values are read from the fine grid.
        List<double[]> masterData = new List<double[]>();
        foreach (var masterSpektrum in masterMeas)
        {
            masterData.Add(masterSpektrum.OverWhiteSpectrum.GetSpectrum(sequence: 1).YData);
        }

        for (int indexWaveLength = 0; indexWaveLength < noOfWavelengths; indexWaveLength++)
        {
            double[] masterPoints = new double[masterMeas.Count];
            double[,] x = new double[2, masterMeas.Count];
            double[] fGx = new double[masterMeas.Count];
            double[] lineshapeSpectralAmplitude = new double[masterMeas.Count];
            
            //Fit alpha and beta to get profile parameters
            double smallestSquareDelta = double.MaxValue;
            // Fine index startIndex sits 3 below this wavelength, so the 13 offsets give waveDelta
            // from -3 to +3 in 0.5 steps. Example: resolution 10 and index 2 give wOff 40..52.
            int startIndex = indexWaveLength * (int)(resolution / 0.5);
            for (int wOff = startIndex; wOff < startIndex + 13; wOff++)
            {
                double waveDelta = startX - 3 + wOff * 0.5 - (startX + indexWaveLength * resolution);
                
                for (int instIndex = 0; instIndex < masterMeas.Count; instIndex++)
                {
                    masterPoints[instIndex] = masterData[instIndex][indexWaveLength]; //Gx
                    // Row 0 holds the instrument value at this offset and row 1 a constant. C[0]
                    // is therefore the gain and C[1] the offset, with every weight set to 1.
                    x[0, instIndex] = fGx[instIndex] = instResponseNewX[instIndex][wOff]; //fg(x)
                    x[1, instIndex] = 1;
                    lineshapeSpectralAmplitude[instIndex] = 1;
                }

                //should produce result optimal to min((Gx - beta * fg(x) - alpha)^2) according to Eilers corrolary 11 p. 50
                LinearRegression.Regress(masterPoints, x, lineshapeSpectralAmplitude);                

                // Sum of squared residuals of the master values against the fitted line for this
                // offset.
                double squareDelta = 0;
                //calculate difference
                for (int instIndex = 0; instIndex < masterMeas.Count; instIndex++)
                {
                    double y = masterData[instIndex][indexWaveLength];
                    double yres = LinearRegression.C[1] + LinearRegression.C[0] * fGx[instIndex];
                    squareDelta += Math.Pow(y - yres, 2);
                }

                //check for lowest difference
                if (smallestSquareDelta > squareDelta)
                {
                    // The strict comparison keeps the first, most negative offset among equal
                    // errors.
                    smallestSquareDelta = squareDelta;
                    beta[indexWaveLength] = LinearRegression.C[0];
                    alpha[indexWaveLength] = LinearRegression.C[1];
                    wavelengthShift[indexWaveLength] = waveDelta;
                }
            }
        }
    }
}
