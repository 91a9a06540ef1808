/*
 * Builds the tolerance entries attached to an assessment request, one per L, a and b attribute.
 * The illuminant/observer comes from the system's default standard illuminant and observer, mapped
 * through IlluminantObserverMapper. The spectrum evaluation comes from the measurement geometry.
 * Geometry DRflTwoTimes yields six entries, SPlus and SMinus for each attribute; every other
 * geometry yields three, using the evaluation type chosen by geometryMapper.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class ArtificialAttributeExtender : IArtificialAttributeExtender
{
    private readonly IColibriStatusPoco selratiaStatusPoco;
    private readonly IGeometryMapper geometryMapper;

    public ArtificialAttributeExtender(IColibriStatusPoco selratiaStatusPoco, IGeometryMapper geometryMapper)
    {
        this.selratiaStatusPoco = selratiaStatusPoco;
        this.geometryMapper = geometryMapper;
    }

    public ToleranceDto[] CreateAssessmentRequestTolerances(MeasurementGeometryDtoEnum measurementGeometryDtoEnum)
    {
        var illuminant = selratiaStatusPoco.DefaultStdIlluminant;
        var observer = selratiaStatusPoco.DefaultStdObserver;
        // The default illuminant and observer are paired and then mapped in two steps, first to
        // the DTO enum and then to the tolerance type that every entry uses.
        var illuminantObserver = global::Selratia.Domain.Constants.StdIlluminantObserver.TryFromIllAndObs(illuminant, observer);
        var illuminantObserverEnum = IlluminantObserverMapper.MapIlluminantObserverEnum(illuminantObserver);
        return Create(IlluminantObserverMapper.MapIlluminantObserverEnumToType(illuminantObserverEnum), measurementGeometryDtoEnum);
    }

    private ToleranceDto[] Create(IlluminantObserverType illuminantObserverType, MeasurementGeometryDtoEnum measurementGeometryDtoEnum)
    {
        // DRflTwoTimes is handled before the mapper is consulted, so geometryMapper is never asked
        // to map it. This branch returns two sets: SPlus L, a, b first, then SMinus L, a, b.
        if (measurementGeometryDtoEnum == MeasurementGeometryDtoEnum.DRflTwoTimes)
        {
            return new[]
            {
                this.CreateToleranceDto(illuminantObserverType, SpectrumEvaluationType.SPlus,
                    AttributeTypeCore.L),
                this.CreateToleranceDto(illuminantObserverType, SpectrumEvaluationType.SPlus,
                    AttributeTypeCore.A),
                this.CreateToleranceDto(illuminantObserverType, SpectrumEvaluationType.SPlus,
                    AttributeTypeCore.B),
                this.CreateToleranceDto(illuminantObserverType, SpectrumEvaluationType.SMinus,
                    AttributeTypeCore.L),
                this.CreateToleranceDto(illuminantObserverType, SpectrumEvaluationType.SMinus,
                    AttributeTypeCore.A),
                this.CreateToleranceDto(illuminantObserverType, SpectrumEvaluationType.SMinus,
                    AttributeTypeCore.B)
            };
        }
        else
        {
            // Every geometry except DRflTwoTimes gets a single evaluation type from the mapper,
            // shared by all three attribute entries.
            var spectrumEvaluationType = this.geometryMapper.MapHubGeometryDtoToEvaluationType(measurementGeometryDtoEnum);
            return new[]
            {
                this.CreateToleranceDto(illuminantObserverType, spectrumEvaluationType,
                    AttributeTypeCore.L),
                this.CreateToleranceDto(illuminantObserverType, spectrumEvaluationType,
                    AttributeTypeCore.A),
                this.CreateToleranceDto(illuminantObserverType, spectrumEvaluationType,
                    AttributeTypeCore.B)
            };
        }
    }

    private ToleranceDto CreateToleranceDto(IlluminantObserverType illuminantObserverType, SpectrumEvaluationType spectrumEvaluationType, AttributeTypeCore attributeTypeCore)
    {
        // Both illuminant/observer slots get the same value. Limits is an empty array, not null,
        // so each tolerance has an attribute and evaluation but no limit values.
        return new ToleranceDto
        {
            IlluminantObserver1 = illuminantObserverType,
            IlluminantObserver2 = illuminantObserverType,
            Limits = Array.Empty<ToleranceLimitDto>(),
            SpectrumEvaluation = spectrumEvaluationType,
            ToleranceAttributeOid = attributeTypeCore.AttributeOid
        };
    }
}
