/*
 * Turns a hub shade's tolerances into assessment ToleranceDto entries, one per shade tolerance.
 * The spectrum evaluation type is derived once from the shade color's measurement geometry and
 * shared by all entries. Each entry gets the inner and outer bounds as limits, tagged with the
 * caller's passed and borderline indices.
 */
using System.Runtime.InteropServices;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class ShadeToleranceConverter(IGeometryMapper geometryMapper) : IShadeToleranceConverter
{
    public ToleranceDto[] CreateAssessmentRequestTolerances(
        PosShadeDto shadeDto,
        int passedIndex,
        int borderlineIndex)
    {
        var tolerances = shadeDto.Tolerances;
        var spectrumEvaluationType = geometryMapper.MapHubGeometryDtoToEvaluationType(shadeDto.Color.MeasurementGeometry);
        return tolerances.Select(i => Map(i, spectrumEvaluationType,passedIndex, borderlineIndex)).ToList().ToArray();
    }

    private ToleranceDto Map(
        ShadeToleranceDto dto,
        SpectrumEvaluationType spectrumEvaluationType,
        int passedIndex,
        int borderlineIndex)
    {
        var limits = MapLimits(dto, passedIndex, borderlineIndex);
        // After the two mapped limits, a third limit with index 3 and no bounds is appended, so
        // each entry carries three limits.
        limits.Add(new ToleranceLimitDto(3, null, null));
        return new ToleranceDto
        {
            ToleranceAttributeOid = dto.ShadeToleranceTypeDto.Id,
            IlluminantObserver1 = IlluminantObserverMapper.MapFromHub(dto.IlluminantObserverDto.IlluminantObserverDtoEnum),
            IlluminantObserver2 = IlluminantObserverMapper.MapFromHub(dto.IlluminantObserverDto.IlluminantObserverDtoEnum),
            SpectrumEvaluation = spectrumEvaluationType,
            Limits = limits.ToArray()
        };
    }

    private List<ToleranceLimitDto> MapLimits(
        ShadeToleranceDto shadeToleranceDto,
        int passedIndex,
        int borderlineIndex)
    {
        var list = new List<ToleranceLimitDto>(2);
        // The two default entries give the span below two writable slots. On an empty list,
        // writing through span[0] and span[1] would throw.
        list.AddRange(new ToleranceLimitDto[2]); // CollectionsMarshal.SetCount is not on netstandard2.0
        var span = CollectionsMarshal.AsSpan(list);
        span[0] = new ToleranceLimitDto(
            passedIndex,
            shadeToleranceDto.LowerInnerTolerance,
            shadeToleranceDto.UpperInnerTolerance);
        span[1] = new ToleranceLimitDto(
            borderlineIndex,
            shadeToleranceDto.LowerOuterTolerance,
            shadeToleranceDto.UpperOuterTolerance);

        return list;

    }
}
