/*
 * Carries a settable specular geometry type; the alias shortens the nested enum
 * ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using ColorQualitySpecularTypeEnum = Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum;

namespace Selratia.Domain.Interfaces.Domain;

public interface ISpecularCondition
{
    ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }
}
