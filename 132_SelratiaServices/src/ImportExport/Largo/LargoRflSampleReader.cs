/*
 * Reads samples one at a time from a Largo binary file through a shared BinaryReader. The
 * constructor consumes the header. Each GetNextSample call then reads one record, either through
 * LargoLrfReader for Lrf files or from fixed-width Rfl fields, detects its spectrum format, and
 * converts it to the target format or checks that it matches. Reaching the end of the data yields
 * null.
 */
using System;
using System.IO;
using Selratia.Domain;
using Selratia.Domain.ImportExport.Largo;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Services.Serialization;
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.Services.ImportExport.Largo;

public class LargoRflSampleReader : LargoReader
{
    private readonly ISpectrumHelper spectrumHelper;
    private readonly BinaryReader r;
    private readonly bool isLrfFile;
    private readonly SpectrumFormat targetSpectrumFormat;
    private readonly bool convertSpectrum;

    /// <summary>
    /// The header is consumed here, so the reader must start at the beginning of the file, and
    /// later reads continue from just after the header.
    /// </summary>
    public LargoRflSampleReader(ISpectrumHelper spectrumHelper, BinaryReader r, bool isLrfFile, SpectrumFormat targetSpectrumFormat, bool convertSpectrum)
    {
        this.spectrumHelper = spectrumHelper;
        this.r = r;
        this.isLrfFile = isLrfFile;
        this.targetSpectrumFormat = targetSpectrumFormat;
        this.convertSpectrum = convertSpectrum;

        // Skip header: 256 bytes for Lrf files, 160 bytes for Rfl files
        r.ReadBytes(isLrfFile ? 256 : 160);
    }
    
    public LargoRflRecord GetNextSample()
    {
        var rs = new LargoRflRecord();

        try
        {
            SpectrumFormat spectrumFormat;
            
            // Lrf records are always treated as R3602020 before any conversion.
            if (isLrfFile)
            {
                spectrumFormat = SpectrumFormat.R3602020;
                
                var recipe = LargoLrfReader.GetNextRecipe(r);
                
                // A null recipe ends reading in the same way as reaching the end of the stream.
                if (recipe == null)
                {
                    return null;
                }
                
                rs.Name = recipe.Name;
                rs.Memo = recipe.Number;
                rs.Spectrum = recipe.Spectrum;
                rs.DateTime = recipe.Date;
            }
            else
            {
                // This is the default Rfl format; it is switched below when the 10nm layout is
                // detected.
                spectrumFormat = SpectrumFormat.R3602018;
                //MEMO (10 chars)
                rs.Memo = r.ReadStringTrimmed(10);
                //Name (25 chars)
                rs.Name = r.ReadStringTrimmed(25);

                //Date (6 chars)
                string dateString = r.ReadStringTrimmed(6);
                // Time (8 chars)
                string timeString = r.ReadStringTrimmed(8);

                // Bad date or time text yields the current time rather than an error.
                rs.DateTime = GetDateTime(dateString, timeString);

                r.ReadBytes(25);

                // 40 spectra values
                var spectrum = new double[40];
                
                for (int i = 0; i < spectrum.Length; i++)
                {
                    short colorValueAsShort = r.ReadInt16();

                    // Scaling
                    spectrum[i] = colorValueAsShort / 10000d;
                }

                // Check for 10nm spectrum
                if (spectrum[18] == 0)
                {
                    // With a zero at index 18, only the first ValuesCount of the 40 values are
                    // kept.
                    rs.Spectrum = new double[SpectrumFormat.R3602018.ValuesCount];

                    Array.Copy(spectrum, 0, rs.Spectrum, 0, rs.Spectrum.Length);
                }
                else
                {
                    //10nm
                    spectrumFormat = SpectrumFormat.R3601040;
                    rs.Spectrum = new double[SpectrumFormat.R3601040.ValuesCount];

                    // The halves are interleaved: even indices take spectrum[i/2] and odd ones
                    // take spectrum[20 + i/2], so i = 0, 1, 2, 3 reads 0, 20, 1, 21.
                    for (var i = 0; i < rs.Spectrum.Length; i++)
                    {
                        if (i % 2 == 0)
                        {
                            rs.Spectrum[i] = spectrum[i / 2];
                        }
                        else
                        {
                            rs.Spectrum[i] = spectrum[20 + i / 2];
                        }
                    }
                }

                // Skips the trailing bytes so the next call starts at the next record.
                r.ReadBytes(6);
            }
            // Without conversion, the detected format must equal the target. The
            // ApplicationException is not caught below and reaches the caller.
            if (convertSpectrum)
            {
                rs.Spectrum = spectrumHelper.ConvertSpectrumFormat(rs.Spectrum, spectrumFormat, targetSpectrumFormat);
            }
            else if (spectrumFormat != targetSpectrumFormat)
            {
                throw new ApplicationException("Source Format not compatible with Target Spectrum Format");
            }
        }
        catch (EndOfStreamException)
        {
            // Running out of data mid-record discards the partial record.
            return null;
        }

        return rs;
    }
}
