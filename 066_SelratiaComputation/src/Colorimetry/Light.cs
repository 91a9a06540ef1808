/*
 * Builds and holds the weighting data for colorimetric computation for one combination of spectrum
 * format, observer, illuminant and bandpass-correction state. The constructor fills two outputs:
 * Xyz, the per-channel weights with one entry per spectrum sample, and Norm, the white point. For
 * most named illuminants it takes ASTM E308 or non-standard tables through NormalizeAstm. For
 * others, or for format/observer combinations without a table, Normalize computes the weights
 * itself from an 83-sample illuminant spectrum and the observer functions. Callers get instances
 * through the static GetInstance overloads, which delegate to LightFactory and cast its result to
 * Light.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Entities;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Newtonsoft.Json;

namespace Selratia.Computation.Colorimetry;

/// <summary>
/// Immutable after construction: all work happens in the constructor, and the public properties
/// only expose its results.
/// </summary>
public class Light : ILight
{
    /// <summary>
    /// HashSet of the illuminants for which a constant normalization factor should be used, because they
    /// are calculated with constant normalization in ASTM
    /// </summary>
    private static readonly HashSet<string> astmIlluminant = [
        StdIlluminant.A,
        StdIlluminant.C,
        StdIlluminant.D50,
        StdIlluminant.D55,
        StdIlluminant.D65,
        StdIlluminant.D75,
        StdIlluminant.F2,
        StdIlluminant.F7,
        StdIlluminant.F11,
        StdIlluminant.LED_B1,
        StdIlluminant.LED_B2,
        StdIlluminant.LED_B3,
        StdIlluminant.LED_B4,
        StdIlluminant.LED_B5,
        StdIlluminant.LED_BH1,
        StdIlluminant.LED_RGB1,
        StdIlluminant.LED_V1,
        StdIlluminant.LED_V2,
        StdIlluminant.Horizon
    ];

    /// <summary>
    /// Overload for raw values (an int observer and a string illuminant). Conversion to the typed
    /// values is left to LightFactory.
    /// </summary>
    public static Light GetInstance(int spectrumFormat, int observer, string illuminant,
        BandpassCorrectedState bandpassCorrected)
    {
        // The cast assumes LightFactory hands back a Light; any other ILight implementation would
        // throw InvalidCastException here.
        return (Light)LightFactory.GetInstance(spectrumFormat, observer, illuminant, bandpassCorrected);
    }
    
    /// <summary>
    /// Returns the light for the given spectrum format, observer, illuminant and bandpass correction state.
    /// </summary>
    /// <param name="spectrumFormat">16, 31 or 36 format</param>
    /// <param name="observer">StdObserver (10 or 2 degrees)</param>
    /// <param name="illuminant">StdIlluminant (D65, D50, ...)</param>
    /// <param name="bandpassCorrected">shall be 1 for corrected device and 0 for original device</param>
    public static Light GetInstance(int spectrumFormat, StdObserver observer, StdIlluminant illuminant, BandpassCorrectedState bandpassCorrected)
    {
        return (Light)LightFactory.GetInstance(spectrumFormat, observer, illuminant, bandpassCorrected);
    }

    /// <summary>
    /// Internal, so instances come from LightFactory rather than from outside the assembly. The
    /// long if/else chain only chooses which data source fills Xyz and Norm. Unknown illuminants
    /// end in NotImplementedException.
    /// </summary>
    internal Light(int format, StdObserver stdObserver, StdIlluminant stdIlluminant, BandpassCorrectedState bandpassCorrected)
    {
        Format = format;
        StdIlluminant = stdIlluminant;
        StdObserver = stdObserver;
        BandpassCorrected = bandpassCorrected;
        
        // 83 samples on the 5 nm grid that Normalize walks. The array stays all zero unless one of
        // the spectrum-copy branches below fills it.
        this.Light5Nm = new double[83];
        // Any observer other than TenDegree falls back to the 2-degree functions. The array is the
        // shared LightFactory instance, not a copy.
        this.Xyz5Nm = StdObserver == StdObserver.TenDegree ? LightFactory.Xyz10 : LightFactory.Xyz2;

        // One weight row per channel, each Format long, allocated before normalization because
        // both Normalize and NormalizeAstmTableEntry write into these rows in place.
        this.Xyz = new double[3][];
        for (var c = 0; c < 3; c++)
        {
            this.Xyz[c] = new double[this.Format];
        }
        // Only Corrected counts as corrected; every other state selects the uncorrected (Table 5
        // style) data below.
        var isCorrected = BandpassCorrected == BandpassCorrectedState.Corrected;

        // Three entries, one per channel, filled with the white point by whichever normalization
        // runs.
        this.Norm = new double[3];

        // Same pattern for each illuminant from A through F11. Format 16 reads the 20 nm-suffixed
        // tables and formats 31 and 36 share the same tables, each with a corrected/uncorrected
        // and 10/2-degree variant. Any other format or observer falls through to Normalize.
        if (this.StdIlluminant.Equals(StdIlluminant.A))
        {
            // Format 16 without bandpass correction uses Astm308Tables5For20Nm, while formats 31
            // and 36 use Astm308Tables5.
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308A6420 : Astm308Tables5For20Nm.E308A6420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308A6410 : Astm308Tables5.E308A6410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308A3120 : Astm308Tables5For20Nm.E308A3120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308A3110 : Astm308Tables5.E308A3110
                );
            }
            else
            {
                // No table matches here, so the weights come from Normalize working on Light5Nm as
                // it stands.
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.C))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308C6420 : Astm308Tables5For20Nm.E308C6420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308C6410 : Astm308Tables5.E308C6410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308C3120 : Astm308Tables5For20Nm.E308C3120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308C3110 : Astm308Tables5.E308C3110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.D50))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D506420 : Astm308Tables5For20Nm.E308D506420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D506410 : Astm308Tables5.E308D506410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D503120 : Astm308Tables5For20Nm.E308D503120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D503110 : Astm308Tables5.E308D503110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.D55))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D556420 : Astm308Tables5For20Nm.E308D556420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D556410 : Astm308Tables5.E308D556410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D553120 : Astm308Tables5For20Nm.E308D553120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D553110 : Astm308Tables5.E308D553110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.D65))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D656420 : Astm308Tables5For20Nm.E308D656420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D656410 : Astm308Tables5.E308D656410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D653120 : Astm308Tables5For20Nm.E308D653120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D653110 : Astm308Tables5.E308D653110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.D75))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D756420 : Astm308Tables5For20Nm.E308D756420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D756410 : Astm308Tables5.E308D756410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D753120 : Astm308Tables5For20Nm.E308D753120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308D753110 : Astm308Tables5.E308D753110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.F2))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F26420 : Astm308Tables5For20Nm.E308F26420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F26410 : Astm308Tables5.E308F26410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F23120 : Astm308Tables5For20Nm.E308F23120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F23110 : Astm308Tables5.E308F23110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.F7))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F76420 : Astm308Tables5For20Nm.E308F76420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F76410 : Astm308Tables5.E308F76410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F73120 : Astm308Tables5For20Nm.E308F73120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F73110 : Astm308Tables5.E308F73110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.F11))
        {
            if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F116420 : Astm308Tables5For20Nm.E308F116420
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TenDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F116410 : Astm308Tables5.E308F116410
                );
            }
            else if (Format == ColorimetricComputeConstants.SpectrumFormat16 && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F113120 : Astm308Tables5For20Nm.E308F113120
                );
            }
            else if ((Format == ColorimetricComputeConstants.SpectrumFormat31 ||
                      Format == ColorimetricComputeConstants.SpectrumFormat36) && this.StdObserver.Equals(StdObserver.TwoDegree))
            {
                NormalizeAstm(
                    isCorrected ? Astm308Tables6.E308F113110 : Astm308Tables5.E308F113110
                );
            }
            else
            {
                Normalize();
            }
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.Na))
        {
            // Illuminants without a table copy their 83-sample spectrum from LightFactory and have
            // Normalize derive the weights and white point from it.
            for (var i = 0; i < 83; i++)
            {
                this.Light5Nm[i] = LightFactory.LiNa[i];
            }

            Normalize();
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.UL30))
        {
            for (var i = 0; i < 83; i++)
            {
                this.Light5Nm[i] = LightFactory.LiUl30[i];
            }

            Normalize();
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.D65_UVCut))
        {
            for (var i = 0; i < 83; i++)
            {
                this.Light5Nm[i] = LightFactory.LiD65UvCut[i];
            }

            Normalize();
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.UD1))
        {
            for (var i = 0; i < 83; i++)
            {
                this.Light5Nm[i] = LightFactory.LiUd1[i];
            }

            Normalize();
        }
        else if (this.StdIlluminant.Equals(StdIlluminant.UD2))
        {
            for (var i = 0; i < 83; i++)
            {
                this.Light5Nm[i] = LightFactory.LiUd2[i];
            }

            Normalize();
        }
        else if (this.StdIlluminant == StdIlluminant.LED_B1)
        {
            // LED illuminants have no format check. The observer picks the table, and the
            // corrected case takes the non-standard table data.
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB1Ten : Astm308Tables5.E308LEDB16410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB1Two : Astm308Tables5.E308LEDB13110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_B2)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB2Ten : Astm308Tables5.E308LEDB26410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB2Two : Astm308Tables5.E308LEDB23110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_B3)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB3Ten : Astm308Tables5.E308LEDB36410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB3Two : Astm308Tables5.E308LEDB33110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_B4)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB4Ten : Astm308Tables5.E308LEDB46410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB4Two : Astm308Tables5.E308LEDB43110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_B5)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB5Ten : Astm308Tables5.E308LEDB56410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedB5Two : Astm308Tables5.E308LEDB53110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_BH1)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedBh1Ten : Astm308Tables5.E308LEDBH16410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedBh1Two : Astm308Tables5.E308LEDBH13110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_RGB1)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedRgb1Ten : Astm308Tables5.E308LEDRGB16410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedRgb1Two : Astm308Tables5.E308LEDRGB13110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_V1)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedV1Ten : Astm308Tables5.E308LEDV16410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedV1Two : Astm308Tables5.E308LEDV13110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.LED_V2)
        {
            if (this.StdObserver == StdObserver.TenDegree)
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedV2Ten : Astm308Tables5.E308LEDV26410
                );
            }
            else
            {
                NormalizeAstm(
                    isCorrected ? 
                        NonStandardTable6Data.LedV2Two : Astm308Tables5.E308LEDV23110
                );
            }
        }
        else if (this.StdIlluminant == StdIlluminant.Horizon)
        {
            // For Horizon only the observer matters; the bandpass-correction state is not
            // consulted.
            NormalizeAstm(
                StdObserver == StdObserver.TenDegree ? 
                    NonStandardTable6Data.HorizonObs64For10Nm : 
                    NonStandardTable6Data.HorizonObs31For10Nm
            );
        }
        else
        {
            // Reached for any illuminant not listed above, including values that LightFactory
            // passes through unchecked.
            throw new NotImplementedException(
                $"Not implemented illuminant '{stdIlluminant}' and observer '{stdObserver}'.");
        }
    }

    /// <summary>
    /// Copies an 81-value spectrum into Light5Nm slots 1 to 81, shifted by one. data[0] and
    /// data[80] are also added into slots 0 and 82, so with a fresh all-zero array the first and
    /// last values appear twice, once at each edge. Normalize then runs on the result.
    /// </summary>
    private void CopyLedToLight5NmAndNormalize(IReadOnlyList<double> data)
    {
        for (var i = 1; i < Light5Nm.Length - 1; i++)
        {
            Light5Nm[i] = data[i - 1];
        }
        Light5Nm[0] += data[0];
        Light5Nm[82] += data[80];
        Normalize();
    }
    
    /// <summary>
    /// The white point per channel. After Normalize, Norm[1] is 100 and every entry is at least
    /// 1e-06. After a table normalization it holds the table's white point.
    /// </summary>
    [JsonIgnore]
    public double[] Norm { get; }
    
    /// <summary>
    /// Weights indexed [channel][sample], each row Format long. A product of these with a spectrum,
    /// summed per row, gives tristimulus values.
    /// </summary>
    [JsonIgnore]
    public double[][] Xyz { get; }
    
    /// <summary>
    /// Observer functions on the same 83-sample grid as Light5Nm, indexed [channel][sample].
    /// </summary>
    [JsonIgnore]
    public double[][] Xyz5Nm { get; }

    /// <summary>
    /// The only member here that Newtonsoft.Json writes; every other property is marked JsonIgnore.
    /// </summary>
    [JsonProperty("format", Order = 1)]
    public int Format { get; }
    
    [JsonIgnore]
    public StdIlluminant StdIlluminant { get; }
    
    [JsonIgnore]
    public StdObserver StdObserver { get; }
    
    [JsonIgnore]
    public BandpassCorrectedState BandpassCorrected { get; }
    
    /// <summary>
    /// The illuminant spectrum used by Normalize. It is not read on the table paths.
    /// </summary>
    [JsonIgnore]
    public double[] Light5Nm { get; }

    /// <summary>
    /// Computes Xyz and Norm from Light5Nm and Xyz5Nm. It multiplies the two per 5 nm sample, then
    /// collapses the 83 products onto Format samples spaced kn steps apart, weighting each by kn.
    /// Products before the first sample are added into the first weight and those after the last
    /// into the last weight. It finally scales so the Y row sums to 100. Only formats 16, 31 and 36
    /// are handled by the switches.
    /// </summary>
    private void Normalize()
    {
        // temporary spectra variables
        var y = new double[3][];
        for (var i = 0; i < 3; i++)
        {
            y[i] = new double[83];
        }

        // temp. white points
        var yn = new double[3];

        var kn = 0;
        var kz = 0;

        for (var j = 0; j < 3; j++)
        {
            // multiply illuminant and function values
            for (var i = 0; i < 83; i++)
            {
                // Per channel and sample, the observer value times the illuminant power; all later
                // steps only sum and scale these products.
                y[j][i] = Xyz5Nm[j][i] * Light5Nm[i];
            }
        }

        // simpsons rule
        for (var j = 0; j < 3; j++)
        {
            yn[j] = 0.0;
            // kz is the 5 nm index of the first output sample and kn the step between samples.
            // Format 16 takes every 4th index from 6, format 31 every 2nd from 6, and format 36
            // every 2nd from 2. The values are reset for each channel because kz is advanced by
            // the loop below.
            switch (Format)
            {
                case ColorimetricComputeConstants.SpectrumFormat16:
                    kz = 6;
                    kn = 4;
                    break;
                case ColorimetricComputeConstants.SpectrumFormat31:
                    kz = 6;
                    kn = 2;
                    break;
                case ColorimetricComputeConstants.SpectrumFormat36:
                    kz = 2;
                    kn = 2;
                    break;
            }

            // tristimulus values
            double sum2 = 0.0;
            var tmp = 0;

            // Head sum: products before index kz, taken at the same spacing. For format 16 that is
            // 4*y[0] + 4*y[4], for format 31 2*(y[0] + y[2] + y[4]), and for format 36 just
            // 2*y[0].
            while (tmp < kz)
            {
                sum2 += y[j][tmp] * kn;
                tmp += kn;
            }

            // kz advances with i, so sample i reads index start + i*kn. For format 16: 6, 10, ...,
            // 66, leaving kz at 70. For format 31: 6, 8, ..., 66, leaving kz at 68. The weight 4
            // or 2 equals kn.
            for (var i = 0; i < Format; kz += kn, i++)
            {
                switch (Format)
                {
                    case ColorimetricComputeConstants.SpectrumFormat16:
                        Xyz[j][i] = 4 * y[j][kz];
                        break;

                    case ColorimetricComputeConstants.SpectrumFormat31:
                    case ColorimetricComputeConstants.SpectrumFormat36:
                        Xyz[j][i] = 2 * y[j][kz];
                        break;
                }
            }

            // The head products are folded into the first weight so that no part of the 83-sample
            // range is dropped.
            Xyz[j][0] += sum2;

            sum2 = 0.0;
            // Tail sum: kz now points past the last output sample. Format 16 adds 4*(y[70] + y[74]
            // + y[78] + y[82]), format 31 adds the products at 68 through 82, and format 36 those
            // at 74 through 82.
            tmp = kz;
            while (tmp < 83)
            {
                sum2 += y[j][tmp] * kn;
                tmp += kn;
            }

            // The tail goes into the last weight, mirroring the head.
            Xyz[j][^1] += sum2;

            // yn holds the unscaled channel totals, that is the white point before normalization.
            for (var i = 0; i < Format; i++)
            {
                yn[j] += Xyz[j][i];
            }
        }

        // Scale factor that brings the Y total to exactly 100. For example, a Y row summing to 250
        // gives fakt 0.4, and every weight in all three rows is multiplied by 0.4.
        var fakt = 100.0 / yn[1];

        for (var j = 0; j < 3; j++)
        {
            for (var i = 0; i < Format; i++)
            {
                Xyz[j][i] *= fakt;
            }

            // Norm[j] is the scaled channel total, so Norm[1] comes out as 100 and X and Z are
            // relative to it.
            Norm[j] = fakt * yn[j];

            // Small or zero totals are raised to 1e-06, which keeps Norm usable as a divisor.
            if (Norm[j] < 1e-06)
            {
                Norm[j] = 1e-06;
            }
        }
    }

    /// <summary>
    /// Takes the tristimulus weights and the white point from the given ASTM or non-standard table.
    /// </summary>
    /// <param name="o">The double table to read the normalization factors from</param>
    private void NormalizeAstm(object o)
    {
        // Dispatches on the runtime type of the table. The first matching case wins, so
        // NonStandardTable6Entry values go through the double cast rather than
        // NormalizeNonStdTableEntry. Every branch ends in NormalizeAstmTableEntry.
        switch (o)
        {
            case Astm308TableEntry astm308TableEntry:
                NormalizeAstmTableEntry(astm308TableEntry);
                break;
            case NonStandardTable6Entry nonStandardTable6Entry:
                NormalizeAstmTableEntry((Astm308Table6Entry)(NonStandardTableEntry)nonStandardTable6Entry);
                break;
            case NonStandardTableEntry nonStandardTableEntry:
                NormalizeNonStdTableEntry(nonStandardTableEntry);
                break;
            default:
                // A raw jagged array is wrapped into an entry first. Anything that is not a
                // double[][] becomes null via `as` and is rejected by the null check in
                // NormalizeAstmTable.
                NormalizeAstmTable(o as double[][]);
                break;
        }
    }

    /// <summary>
    /// Expects at least three rows. In each row the second-to-last value is read as the check sum
    /// and the last as the white point. The whole row, including those two, is passed on as the
    /// weights.
    /// </summary>
    private void NormalizeAstmTable(double[][] w)
    {
        ArgumentNullException.ThrowIfNull(w, nameof(w));
        NormalizeAstmTableEntry(
            new Astm308Table5Entry(
                new[] { w[0], w[1], w[2] },
                new Astm308TableCheckSums(w[0][^2], w[1][^2], w[2][^2]),
                new Astm308TableWhitePoint(w[0][^1], w[1][^1], w[2][^1])
            )
        );
    }

    /// <summary>
    /// Converts the entry with an explicit cast to Astm308Table6Entry and reuses the common table
    /// path.
    /// </summary>
    private void NormalizeNonStdTableEntry(NonStandardTableEntry w)
    {
        ArgumentNullException.ThrowIfNull(w, nameof(w));
        NormalizeAstmTableEntry((Astm308Table6Entry)w);
    }

    /// <summary>
    /// Copies table weights into Xyz, merging the table's leading and trailing entries into the
    /// first and last weight, and takes Norm from the entry's white point. Unlike Normalize, no
    /// rescaling happens here.
    /// </summary>
    private void NormalizeAstmTableEntry(Astm308TableEntry entry)
    {
        ArgumentNullException.ThrowIfNull(entry, nameof(entry));
        var w = entry.Xyz;
        // Only row lengths 24 and 43 are accepted, judged by the Y row. Other lengths raise
        // ApplicationException, naming format, illuminant and observer.
        if (w[1].Length != 24 &&
            w[1].Length != 43)
        {
            throw new ApplicationException("Faulty E308 table: " + Format + ", " + (string)StdIlluminant + ", " +
                                           StdObserver + " ==> " + w[1].Length);
        }

        // The defaults serve format 36 and any unlisted format. startIdx is the last table index
        // merged into the first weight, and endIdx is how many extra entries after the last
        // regular one are merged into the last weight.
        var startIdx = 2;
        var size = 36;
        var endIdx = 5;
        switch (Format)
        {
            case ColorimetricComputeConstants.SpectrumFormat31:
                startIdx = 4;
                size = 31;
                endIdx = 8;
                break;
            case ColorimetricComputeConstants.SpectrumFormat16:
                startIdx = 2;
                size = 16;
                endIdx = 4;
                break;
        }

        // Example for format 31: Xyz[j][0] sums w[j][0..4], Xyz[j][1..29] take w[j][5..33], and
        // Xyz[j][30] sums w[j][34..42]. For format 16: the first sums w[j][0..2], the middle take
        // w[j][3..16], and the last sums w[j][17..21].
        for (var j = 0; j <= 2; j++)
        {
            Xyz[j][0] = 0.0;
            for (var i = 0; i <= startIdx; i++)
            {
                Xyz[j][0] += w[j][i];
            }

            // Table indices from startIdx + size - 1 through startIdx + size - 1 + endIdx are
            // accumulated into the final weight.
            Xyz[j][size - 1] = 0.0;
            for (var i = 0; i <= endIdx; i++)
            {
                Xyz[j][size - 1] += w[j][startIdx + size - 1 + i];
            }

            // Interior weights are a straight copy, offset by startIdx.
            for (var i = 1; i < size - 1; i++)
            {
                Xyz[j][i] = w[j][i + startIdx];
            }
        }

        // The white point is taken as given; the weights are not scaled against it.
        Norm[0] = entry.WhitePoint.X;
        Norm[1] = entry.WhitePoint.Y;
        Norm[2] = entry.WhitePoint.Z;
    }

    /// <summary>
    /// Returns a boolean value which indicates weather or not a constant normalization factor should be used
    /// for the given illuminant, because it is calculated with constant normalization in ASTM.
    /// </summary>
    /// <param name="illuminantName">The name of the illuminant</param>
    public static bool UsesAstmNormalization(string illuminantName)
    {
        // True only for names in astmIlluminant, compared with the set's default case-sensitive
        // string comparer. Illuminants handled purely by Normalize, such as Na or UD1, return
        // false.
        return astmIlluminant.Contains(illuminantName);
    }
}
