/*
 * Lists attribute group categories; ColorDifference is the default zero value.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum AttributeGroupTypeEnum
{
    ColorDifference,
    ColorCoordinate,
    WhitenessYellowness,
    Index,
    TransparencyAndContrast,
    Info,
    StrengthDepth,
    Custom
}
