/*
 * Moves spectrum data through three shapes: persisted SampleSpectrum rows, intermediate
 * SpectrumDetails, and SpectrumDto for the API. PersisterToDetails decodes each stored YData
 * string into an array and places it in the over-white or over-black slot. DetailsToDto later
 * turns those details into DTOs, replacing a missing specular type with "NA" and the numeric
 * cut-off with its text description.
 */
using Selratia.Framework.EncryptionDecryption;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Library.Backend.Adapters.Entities.Mappings;

public static class SpectrumMap
{
    /// <summary>
    /// Converts conditions on their own, applying the same "NA" default and cut-off description as
    /// DetailsToDto so both outputs read alike.
    /// </summary>
    public static SpectrumConditionsDto ToSpectrumConditionsDto(SpectrumConditions spectrumConditions) 
        => new()
        {
            GeometryType = spectrumConditions.Geometry,
            SpecularType = spectrumConditions.Specular ?? "NA",
            FilterType = CutOffMap.FromIntValueToStringDescription(spectrumConditions.CutOff),
            BandpassCorrectedState = spectrumConditions.BandpassCorrectedState
        };

            
    /// <summary>
    /// Produces one DTO per detail in input order; InstrumentSerialNumber is present on details but
    /// is not carried into the DTO.
    /// </summary>
    public static List<SpectrumDto> DetailsToDto(List<SpectrumDetails> spectrum)
    {
        var spectrumDtos = new List<SpectrumDto>();

        foreach (var item in spectrum)
        { 
            spectrumDtos.Add(new SpectrumDto()
            {
                Oid = item.Oid,
                OverWhiteSpectrum = item.OverWhiteSpectrum,
                OverBlackSpectrum = item.OverBlackSpectrum,
                GeometryType = item.GeometryType,
                SpecularType = item.SpecularType ?? "NA",
                InstrumentType = item.InstrumentType,
                Aperture = item.Aperture,
                Mode = item.Mode,
                FilterType = CutOffMap.FromIntValueToStringDescription(item.CutOff),
                BandpassCorrectedState = item.BandpassCorrectedState
            });
        }
        return spectrumDtos;
    }
    
    /// <summary>
    /// Entries whose Spectrum is null are skipped, so the output can be shorter than the input. A
    /// null SpectrumConditions leaves every condition field null, and DetailsToDto later turns a
    /// null specular into "NA".
    /// </summary>
    public static List<SpectrumDetails> PersisterToDetails(ICollection<SampleSpectrum> sampleSpectrum)
    {
        var spectrumDetailsList = new List<SpectrumDetails>();

        foreach (var item2 in sampleSpectrum)
        {
            var item = item2.Spectrum;

            if (item == null) continue;

            var spectrumDetails = new SpectrumDetails()
            {
                Oid = item.SpectrumOid,
                GeometryType = item.SpectrumConditions?.Geometry,
                SpecularType = item.SpectrumConditions?.Specular,
                InstrumentType = item.SpectrumConditions?.InstrumentType,
                InstrumentSerialNumber = item.SpectrumConditions?.InstrumentSerialNumber,
                Aperture = item.SpectrumConditions?.Aperture,
                Mode = item.SpectrumConditions?.Mode,
                CutOff = item.SpectrumConditions?.CutOff,
                BandpassCorrectedState = item.SpectrumConditions?.BandpassCorrectedState
            };

            // Only the exact discriminator "OverwhiteSpectrum" fills OverWhiteSpectrum, and any
            // other value, null included, fills OverBlackSpectrum. Each details object therefore
            // holds exactly one of the two arrays.
            if (item.Discriminator == "OverwhiteSpectrum")
            {
                spectrumDetails.OverWhiteSpectrum = SpectrumEncryptDecrypt.SpectrumStringToArray(item.YData);
            }
            else
            {
                spectrumDetails.OverBlackSpectrum = SpectrumEncryptDecrypt.SpectrumStringToArray(item.YData);
            }

            spectrumDetailsList.Add(spectrumDetails);
        }

        return spectrumDetailsList;
    }
}
