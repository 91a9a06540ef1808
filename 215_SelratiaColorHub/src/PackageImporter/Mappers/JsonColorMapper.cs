/*
 * Converts measured colors from the package JSON model into the domain Color entity, and from the
 * API DTO into the JSON model. Import takes the color id from the caller and hands each coordinate
 * to JsonColorCoordinateMapper.ToColorCoordinate. Export takes the color number from the caller
 * and hands each component to JsonColorCoordinateMapper.ToJson. Spectral data is copied into an
 * array on import and into a list on export.
 */
using System;
using System.Linq;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers;

public static class JsonColorMapper
{
    /// <summary>
    /// The caller supplies colorId instead of this method generating one, so the id is known before
    /// the entity exists.
    /// </summary>
    public static Color ToEntity(
        JsonColor jsonColor,
        Guid colorId)
    {
        return new Color(
            id: colorId,
            sourceOid: jsonColor.SourceId,
            spectralData: jsonColor.SpectralData.ToArray(),
            measurementConditionsDto: jsonColor.MeasurementGeometryEnum,
            rgb: new Rgb(jsonColor.R, jsonColor.G, jsonColor.B),
            instrumentType: jsonColor.InstrumentType,
            instrumentSerialNumber: jsonColor.InstrumentSerialNumber,
            aperture: jsonColor.Aperture,
            cutoff: jsonColor.Cutoff,
            gloss60: jsonColor.Gloss60,
            contrast: jsonColor.Contrast,
            coordinates: jsonColor.ColorCoordinates
                .Select(JsonColorCoordinateMapper.ToColorCoordinate)
                .ToList(),
            bandpassCorrected: jsonColor.BandpassCorrected.ConvertToDomain()
        );
    }

    /// <summary>
    /// The color number comes from the caller because the DTO holds none; JSON color assignments
    /// refer to colors by such a number.
    /// </summary>
    public static JsonColor ToJson(ColorApiDto colorApiDto, int colorNumber)
    {
        return new JsonColor(
            colorNumber: colorNumber,
            sourceId: colorApiDto.SourceId,
            instrumentType: colorApiDto.InstrumentType,
            instrumentSerialNumber: colorApiDto.InstrumentSerialNumber,
            aperture: colorApiDto.Aperture,
            gloss60: colorApiDto.Gloss60,
            contrast: colorApiDto.Contrast,
            cutoff: colorApiDto.Cutoff,
            r: colorApiDto.R,
            g: colorApiDto.G,
            b: colorApiDto.B,
            measurementGeometryEnum: colorApiDto.MeasurementGeometryEnum,
            spectralData: colorApiDto.SpectralData.ToList(),
            colorCoordinates: colorApiDto.Components.Select(JsonColorCoordinateMapper.ToJson).ToList(),
            bandpassCorrected: colorApiDto.BandpassCorrected
        );
    }
}
