/*
 * Decides which of several measured spectra, if any, is an outlier, by running three detectors and
 * accepting a sample only when at least two of them pick it. The first works wavelength by
 * wavelength on the raw remission values. The second works on the CIELAB and XYZ coordinates and
 * on each sample's ΔE from the mean Lab. The third scales each sample's Lab distance from the mean
 * by an error propagated from the per-wavelength variances through the derivatives of Lab with
 * respect to remission, then applies a one-sided Grubbs test. Statistics and per-vector detection
 * come from the injected services, and colour coordinates come from the static colorimetry
 * calculators.
 */
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.Numerics.LinearAlgebra;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Computation.Numerics;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Outlier;

public class OutlierCalculator:IOutlierCalculator
{
    /// <summary>
    /// Supplies the means, sample variances, propagated errors and the Grubbs statistic and
    /// critical value used by the error-propagation detector.
    /// </summary>
    private readonly IStatisticalFunctions statisticalFunctions;
    /// <summary>
    /// Per-vector detector used by the wavelength and colour-coordinate detectors. A negative
    /// result means no outlier; any other value is taken as an index into the samples.
    /// </summary>
    private readonly IOutlierDetection outlierDetection;
    public OutlierCalculator(IStatisticalFunctions statisticalFunctions,
                                      IOutlierDetection outlierDetection)
    {
        this.statisticalFunctions = statisticalFunctions;
        this.outlierDetection = outlierDetection;
    }
        
    /// <summary>
    /// Rows of spectra are samples and columns are wavelengths. The detectors run at different
    /// significance levels: alpha + 0.3 for error propagation, alpha + 0.05 for colour coordinates
    /// and alpha itself per wavelength.
    /// </summary>
    public int DetectOutlier(double[][] spectra, ILight light, bool specularIncluded, double alpha, BandpassCorrectedState bandpassCorrected)
    {
        if (alpha < 0.0 || alpha > 1.0)
        {
            throw new ApplicationException("Error in OutlierCalculator.DetectOutlier(), wrong alpha given.");
        }
        var nrSamples = spectra.Length;
        // Fewer than three spectra are rejected before any detector runs.
        if (nrSamples < 3)
        {
            throw new ApplicationException("Error in OutlierCalculator.DetectOutlier(), not enough samples.");
        }
        var nrWavelengths = spectra[0].Length;
        for (var i = 1; i < nrSamples; i++)
        {
            if (spectra[i].Length != nrWavelengths)
            {
                throw new ApplicationException("Error in OutlierCalculator.DetectOutlier(), unequal number of wavelengths.");
            }
        }
            
        var result = new int[3];
        //result array must be sorted, with the highest value at last position (Array.Sort() sorts with ascending order)
        result[0] = DetectOutlier1WithErrorPropagation(spectra, light, specularIncluded,.3 + alpha, bandpassCorrected );
        result[1] = DetectOutlier5WithDetectOutlierOfLab( spectra, light, .05 + alpha, bandpassCorrected);
        result[2] = DetectOutlier6WithRemissionValues( spectra, light, alpha, bandpassCorrected);
            
        Array.Sort(result);
        // After sorting, two or more -1 entries mean at most one detector found anything, so no
        // two can agree. Example: {-1, -1, 4} returns -1.
        if( HowOftenContainedIn(-1, result) >= 2)
        {
            return -1 ;
        }

        // Collects the distinct flagged indices. -1 is left out so it can never win a vote.
        var candidates = new List<int>(3);
        for (var i = 0; i < 3; i++)
        {
            var candidate = result[i];
            if (!candidates.Contains(candidate) && candidate != -1)
            {
                candidates.Add(candidate);
            }
        }
        // Votes are indexed by sample, which relies on every detector returning an index below
        // nrSamples. Example: sorted results {-1, 2, 2} give candidate 2 two votes, so 2 is
        // returned. {0, 1, 2} give each candidate one vote, so the method ends with -1.
        var histogramOfCandidates = new int[nrSamples];
        foreach (var candidate in candidates)
        {
            //count how often a candidate came up
            for (var i = 0; i<3; i++)
            {
                var res = result[i];
                if (candidate == res)
                {
                    histogramOfCandidates[candidate]++;
                }
            }
        }
        // With three votes, only one candidate can reach two, so the first match is the only
        // possible one.
        foreach (var candidate in candidates)
        {
            if( histogramOfCandidates[candidate] >= 2 )
            {
                return candidate;
            }
        }

        return -1;
    }

    private int HowOftenContainedIn(int value, int[] array)
    {
        return array.Count(i => i == value );
    }
        
    /// <summary>
    ///  standard StatisticalFunctions.IOutlierDetection.DetectOutlier() for each wavelength
    /// </summary>
    private int DetectOutlier6WithRemissionValues(double[][] spectra, ILight light, double alpha, BandpassCorrectedState bandpassCorrected)
    {
        var nrSamples = spectra.Length;
        CalculateLabXyzDeltaEValuesSample(spectra,light , 
                                                          out var labValuesSample, 
                                                          out var xyzValuesSample,
                                                          out var deltaEValuesSample,
                                                          bandpassCorrected);
        var detec = false;
        // Counts, for each sample, the wavelengths at which that sample was flagged.
        var ret = new int[nrSamples];
        var nrWavelengths = spectra[0].Length;
        // Each wavelength is tested on its own, using the samples' values at that wavelength as
        // the data vector.
        for (var i = 0; i < nrWavelengths; i++)
        {
            var valuesSample = new double[nrSamples];
            for (var j = 0; j < nrSamples; j++)
            {
                valuesSample[j] = spectra[j][i];
            }
            var outlierDetected = outlierDetection.DetectOutlier(valuesSample, alpha);
            if (outlierDetected > -1)
            {
                detec = true;
                ret[outlierDetected]++;
            }
        }
        if (detec)
        {
            // The sample with the most hits wins, with ties going to the lowest index. It must
            // have been flagged at nine or more wavelengths, so a spectrum with fewer than nine
            // wavelengths can never yield a result here.
            var maxHits = ret.Max();
            var indexMax = Array.IndexOf(ret, maxHits);
            if (indexMax >= 0)
            {
                if (ret[indexMax] >= 9)
                {
                    return indexMax;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// standard StatisticalFunctions.IOutlierDetection.DetectOutlier() for each Lab value, each XYZ value and delta E 1976
    /// </summary>
    private int DetectOutlier5WithDetectOutlierOfLab(double[][] spectra, ILight light, double alpha, BandpassCorrectedState bandpassCorrected)
    {
        var nrSamples = spectra.Length;
        CalculateLabXyzDeltaEValuesSample(spectra,light , 
                                                          out var labValuesSample, 
                                                          out var xyzValuesSample,
                                                          out var deltaEValuesSample,
                                                          bandpassCorrected);
        // Up to seven votes are cast: one for each of L, a and b, one for each of X, Y and Z, and
        // one for ΔE.
        var ret = new int[nrSamples];
        var detec = false;
        for (var i=0; i<3; i++)
        {
            var outlierDetected = outlierDetection.DetectOutlier(labValuesSample[i], alpha);
            if (outlierDetected >= 0)
            {
                detec = true;
                ret[outlierDetected]++;
            }
        }
        for (var i=0; i<3; i++)
        {
            var outlierDetected = outlierDetection.DetectOutlier(xyzValuesSample[i], alpha);
            if (outlierDetected >= 0)
            {
                detec = true;
                ret[outlierDetected]++;
            }
        }
        // The ΔE vote counts only when the detector's pick is also the sample with the largest ΔE
        // (the first such index on ties). A -1 never matches, because the maximum of three or more
        // values always has an index.
        var pLab = outlierDetection.DetectOutlier(deltaEValuesSample, alpha);
        var maxD = deltaEValuesSample.Max();
        if (Array.IndexOf(deltaEValuesSample, maxD) == pLab)
        {
            detec = true;
            ret[pLab]++;
        }
        if (detec)
        {
            // At least two of the seven votes must land on the same sample, with ties going to the
            // lowest index.
            var maxHits = ret.Max();
            var indexMax = Array.IndexOf(ret, maxHits);
            if (indexMax >= 0)
            {
                if (ret[indexMax] >= 2)
                {
                    return indexMax;
                }
            }
        }
        return -1;
    }
    /// <summary>
    ///  Calculate Lab, XYZ and delta E 1976 values for samples
    /// </summary>
    private void CalculateLabXyzDeltaEValuesSample(double[][] spectra, ILight light,
                                                                   out double[][] labValuesSample, 
                                                                   out double[][] xyzValuesSample,
                                                                   out double[] deltaEValuesSample,
                                                                   BandpassCorrectedState bandpassCorrected)
    {
        var nrSamples = spectra.Length;
        labValuesSample = new double[nrSamples][];
        xyzValuesSample = new double[nrSamples][];
        deltaEValuesSample = new double[nrSamples];
        for (var i = 0; i < nrSamples; i++)
        {
            // Each spectrum is converted to XYZ and then to Lab under the light's illuminant and
            // observer.
            var xyzxy = ColorCoordinateCalculator.XYZxyFromSpectrum( spectra[i], 
                                                                     light.StdIlluminant,
                                                                     light.StdObserver,
                                                                     bandpassCorrected);
            var labCh = ColorCoordinateCalculator.LabChFromXYZxy(xyzxy, 
                                                                 light.StdIlluminant,
                                                                 light.StdObserver,
                                                                 bandpassCorrected);
            labValuesSample[i] = new[] { labCh.L, labCh.a, labCh.b };
            xyzValuesSample[i] = new[] { xyzxy.X, xyzxy.Y, xyzxy.Z };
        }
        // Transposed so that row k holds component k for every sample. This is the shape the
        // per-component detector calls and means need.
        labValuesSample = labValuesSample.Transpose();
        xyzValuesSample = xyzValuesSample.Transpose();
        // The mean L, a and b over all samples, turned into the Lab/Ch value that serves as the
        // reference for ΔE.
        var meanLab = new double[3];
        for (var i = 0; i < 3; i++)
        {
            meanLab[i] = statisticalFunctions.ArithmeticMean(labValuesSample[i]);
        }
        var meanLabCh = ColorCoordinateCalculator.LabChFromLab(meanLab[0], meanLab[1], meanLab[2]);

        // Recomputes each sample's Lab and keeps only the DeltaE of its colour difference to the
        // mean.
        for (var i = 0; i < nrSamples; i++)
        {
            var xyzxy = ColorCoordinateCalculator.XYZxyFromSpectrum(spectra[i], 
                                                                    light.StdIlluminant,
                                                                    light.StdObserver,
                                                                    bandpassCorrected);
            var labCh = ColorCoordinateCalculator.LabChFromXYZxy(xyzxy, 
                                                                 light.StdIlluminant,
                                                                 light.StdObserver,
                                                                 bandpassCorrected);
            //delta E 1976
            var result = ColorDifferenceCalculator.DeltaLabCH(meanLabCh, labCh);
            deltaEValuesSample[i] = result.DeltaE;
        }
    }
    /// <summary>
    /// error propagation using partial differential equations to obtain the study value,
    /// then standard StatisticalFunctions.IOutlierDetection.DetectOutlier() for propagated errors
    /// </summary>
    /// <returns>index of the outlying spectrum, -1 if none found</returns>
    private int DetectOutlier1WithErrorPropagation(double[][] spectra, ILight light, 
                                                                 bool specularIncluded, double alpha, BandpassCorrectedState bandpassCorrected)
    {
        var nrSamples = spectra.Length;
            
        var nrWavelengths = spectra[0].Length;
        //calculate the variances of reference values for each wavelength over all spectra
        var sampleVRefValue = new double [nrWavelengths];
        for( var i = 0; i < nrWavelengths; i++)
        {
            var rValues = new double[nrSamples];
            for( var j = 0; j < nrSamples; j++)
            {
                rValues[j] = spectra[j][i];
            }
            sampleVRefValue[i] = statisticalFunctions.SampleVariance(rValues);
        }

        var labValuesSample = new double[nrSamples];
        var DelaSample = new double[nrSamples];
        var DelbSample = new double[nrSamples];
        var DelLSample = new double[nrSamples];
        //modify entries, calculate propagated variances of L, a, b values for each spectrum
        for( var i = 0; i < nrSamples; i++)
        {
            // For each spectrum, the Lab derivatives with respect to every remission value are
            // combined with the per-wavelength variances into one propagated error per component.
            var delLab = CalculateDelLabDelR(spectra[i], light, specularIncluded, bandpassCorrected);
            DelaSample[i] = statisticalFunctions.CalculateDeltaF(delLab[0], sampleVRefValue);
            DelbSample[i] = statisticalFunctions.CalculateDeltaF(delLab[1], sampleVRefValue);
            DelLSample[i] = statisticalFunctions.CalculateDeltaF(delLab[2], sampleVRefValue);
            // The three propagated errors are combined as a root sum of squares. Since that sum is
            // symmetric, it does not matter which array holds which component. The result becomes
            // the divisor for the scaled distances below.
            labValuesSample[i] = Math.Sqrt(DelaSample[i] * DelaSample[i] + DelbSample[i] * DelbSample[i] + DelLSample[i] * DelLSample[i]);
        }
        var labs = new double[nrSamples][];
        for( var i = 0; i < nrSamples; i++)
        {
            // The Lab used for the distances is computed with the gloss flag fixed to false, while
            // the derivatives above use specularIncluded.
            var colorCoord = ColorCoordinateCalculator.ColorCoordFromSpectrum(spectra[i], light, false, bandpassCorrected);
            labs[i] = new[] {colorCoord.L, colorCoord.a, colorCoord.b};
        }
        var valLab = new double[3];
        var meanLab = new double[3];
        // valLab receives the mean L, a and b over all samples; each sample's distance is measured
        // from this centre.
        for (var i = 0; i < 3; i++)
        {
            var rValues = new double[nrSamples];
            for (var j = 0; j < nrSamples; j++)
            {
                rValues[j] = labs[j][i];
            }
            valLab[i] = statisticalFunctions.ArithmeticMean(rValues);
            meanLab[i] = labs[2][i] - valLab[i];
        }
        // Root mean square deviation from the mean (RMSD)
        for( var i = 0; i < nrSamples; i++)
        {
            // Euclidean distance of each sample from the mean Lab, in units of its propagated
            // error from above. A Lab offset of (3, 4, 0) with a propagated error of 2 gives 2.5.
            labValuesSample[i] = Math.Sqrt(Math.Pow(labs[i][0] - valLab[0],2) + Math.Pow(labs[i][1] - valLab[1],2) + Math.Pow(labs[i][2] - valLab[2],2)) / labValuesSample[i];
        }
        var meanOfLabsVal = statisticalFunctions.ArithmeticMean(labValuesSample);
        var vLab = statisticalFunctions.SampleVariance(labValuesSample);
        // One-sided Grubbs test on the scaled distances. If the statistic exceeds the critical
        // value for alpha and nrSamples, the sample with the largest scaled distance is returned,
        // and ties go to the lowest index.
        var gStat = statisticalFunctions.GrubbsTestStatisticOneSidedMax(labValuesSample, meanOfLabsVal, vLab);
        var gCrit = statisticalFunctions.GrubbsDistributionOneSided(alpha, nrSamples);
        if (gStat > gCrit)
        {
            var maxD = labValuesSample.Max();
            return Array.IndexOf(labValuesSample, maxD);
        }

        return -1;
    }
    /// <returns>partial derivatives of L, a and b with respect to the remission values, per wavelength
    /// </returns>
    private double[][] CalculateDelLabDelR( double[] spectrum, ILight light, bool gloss, BandpassCorrectedState bandpassCorrected)
    {
        // This spectrum's Lab and XYZ are the point at which the derivatives are evaluated.
        var colorCoord = ColorCoordinateCalculator.ColorCoordFromSpectrum(spectrum, light, gloss, bandpassCorrected);

        // Chain rule: Lab depends on XYZ, and XYZ depends on each remission value. So every
        // per-wavelength Lab derivative is a sum of products of the two sets of derivatives.
        var delLabDelXyz = CalculateDelLabDelXYZ(new []{colorCoord.L, colorCoord.a, colorCoord.b}, 
                                                                      new []{colorCoord.X, colorCoord.Y, colorCoord.Z}, light.Norm);
        var dLdY = delLabDelXyz[0];
        var dadX = delLabDelXyz[1];
        var dadY = delLabDelXyz[2];
        var dbdY = delLabDelXyz[3];
        var dbdZ = delLabDelXyz[4];
            
        var delXyzDelR = CalculateDelXYZDelR(spectrum, light);
        var dXdR = delXyzDelR[0];
        var dYdR = delXyzDelR[1];
        var dZdR = delXyzDelR[2];
        var nrWavelengths = spectrum.Length;
        var ret = new double[3][];
        for( var i = 0; i < 3; i++)
        {
            ret[i] = new double[nrWavelengths];
        }
        // da/dY and db/dZ are taken as absolute values, so both terms add with the sign of the
        // first. Example: dadX = 2, dXdR = 0.1, dadY = -3, dYdR = 0.2 gives 0.2 + 0.6 = 0.8. The
        // rows come out in L, a, b order.
        for (var i = 0; i < nrWavelengths; i++)
        {
            ret[0][i] = dLdY * dYdR[i];
            ret[1][i] = dadX * dXdR[i] + Math.Abs(dadY) * dYdR[i];
            ret[2][i] = dbdY * dYdR[i] + Math.Abs(dbdZ) * dZdR[i];
        }
        return ret;
    }
    /// <summary>
    /// Lab values[L][a][b]
    /// XYZ values in sample[X][Y][Z] values of reference white
    /// </summary>
    /// <returns> double[5] containing partial derivatives dL/dY, da/dX, da/dY, db/dY, db/dZ</returns>
    private double[] CalculateDelLabDelXYZ( double[] lab, double[] xyz, double[] xyzN)
    {
        // Slot order is dL/dY, da/dX, da/dY, db/dY, db/dZ. L depends only on Y, a on X and Y, and
        // b on Y and Z.
        var delLabDelXyz = new double[5];
        var X = xyz[0]; 
        var Y = xyz[1];
        var Z = xyz[2];
        var XN = xyzN[0]; 
        var YN = xyzN[1];
        var ZN = xyzN[2];

        // 0.008856 is the CIELAB cutoff between the cube-root and linear segments. Above it, the
        // derivative of (Y/YN)^(1/3) with respect to Y is (Y/YN)^(1/3) / (3Y), scaled by 116, 500
        // and 200. Example: Y = YN = 100 gives dL/dY = 116 / 300 ≈ 0.387.
        if( Y / YN > 0.008856 )
        {
            delLabDelXyz[0] = (116.0 / (3.0 * Y)) * Math.Pow(Y / YN, 1 / 3.0);
            delLabDelXyz[2] = -(500.0 / (3.0 * Y)) * Math.Pow(Y / YN, 1 / 3.0);
            delLabDelXyz[3] = (200.0 / (3.0 * Y)) * Math.Pow(Y / YN, 1 / 3.0);
        }
        else
        {
            // On the linear segment each slope is a constant divided by the matching white-point
            // component.
            delLabDelXyz[0] = 903.29 / YN;
            delLabDelXyz[2] = -3893.5 / YN;
            delLabDelXyz[3] = 1557.4 / YN;
        }

        // Same rule for X, which affects only a.
        if (X / XN > 0.008856)
        {
            delLabDelXyz[1] = (500.0 / (3.0 * X)) * Math.Pow(X / XN, 1 / 3.0);
        }
        else
        {
            delLabDelXyz[1] = 3893.5 / XN;
        }

        // Same rule for Z, which affects only b, with a negative sign because b subtracts the Z
        // term.
        if (Z / ZN > 0.008856)
        {
            delLabDelXyz[4] = -(200.0 / (3.0 * Z)) * Math.Pow(Z / ZN, 1 / 3.0);
        }
        else
        {
            delLabDelXyz[4] = -1557.4 / ZN;
        }
            
        return delLabDelXyz;
    }
    /// <summary>
    /// Must have pixel wise relationship of spectrum and color matching functions!
    /// </summary>
    /// <returns> {{dXdS1, ..., dXdSp}, {dYdS1, ..., dYdSp}, {dZdS1, ..., dZdSp}}</returns>
    private double[][] CalculateDelXYZDelR(double[] spectrum, ILight light)
    {
        // X, Y and Z are treated as weighted sums of the remission values, so the derivative at
        // each wavelength is that wavelength's entry in light.Xyz. Only the spectrum's length is
        // used, so each row of light.Xyz needs at least that many entries.
        var nrWavelengths = spectrum.Length;
        var delXyzDelR = new double[3][];
        for (var i = 0; i < 3; i++)
        {
            delXyzDelR[i] = new double[nrWavelengths];
            for( var j = 0; j < nrWavelengths; j++)
            {
                delXyzDelR[i][j] = light.Xyz[i][j];
            }
        }
        return delXyzDelR;
    }
}
