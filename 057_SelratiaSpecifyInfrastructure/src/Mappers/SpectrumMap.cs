/*
 * Converts the spectra linked to a sample into SpectrumDetails, one per SampleSpectrum. It copies
 * the measurement conditions and decodes the stored Ydata string into an array through
 * SpectrumEncryptDecrypt.
 */
using Selratia.Specify.Domain.Models.StandardsAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities;
using Selratia.Framework.EncryptionDecryption;

namespace Selratia.Specify.Infrastructure.Mappers;

public static class SpectrumMap
{
    /// <summary>
    /// Output order follows the input order, and an empty collection yields an empty list.
    /// </summary>
    public static List<SpectrumDetails> PersisterToDetails(ICollection<SampleSpectrum> sampleSpectrums)
    {
        var spectrumDetails 
            = new List<SpectrumDetails>();
        
        foreach (var sampleSpectrum in sampleSpectrums)
        {
            var spectrum = sampleSpectrum.Spectrum;

            var item = new SpectrumDetails
            {
                Oid = spectrum.SpectrumOid,
                GeometryType = spectrum.SpectrumConditions.Geometry,
                SpecularType = spectrum.SpectrumConditions.Specular,
                InstrumentType = spectrum.SpectrumConditions.InstrumentType,
                InstrumentSerialNumber = spectrum.SpectrumConditions.InstrumentSerialNumber,
                Aperture = spectrum.SpectrumConditions.Aperture,
                Mode = spectrum.SpectrumConditions.Mode,
                CutOff = spectrum.SpectrumConditions.CutOff,
                BandpassCorrectedState = spectrum.SpectrumConditions.BandpassCorrectedState
            };

            // Only an exact, case-sensitive match on "OverwhiteSpectrum" fills OverWhiteSpectrum.
            // Any other discriminator, null included, fills OverBlackSpectrum, so each item gets
            // exactly one of the two arrays here.
            if (spectrum.Discriminator == "OverwhiteSpectrum")
            {
                item.OverWhiteSpectrum 
                    = SpectrumEncryptDecrypt.SpectrumStringToArray(spectrum.Ydata);
            }
            else
            {
                item.OverBlackSpectrum 
                    = SpectrumEncryptDecrypt.SpectrumStringToArray(spectrum.Ydata);
            }

            spectrumDetails.Add(item);
        }

        return spectrumDetails;
    }
}
