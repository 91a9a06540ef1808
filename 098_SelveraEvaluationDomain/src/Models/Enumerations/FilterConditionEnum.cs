/*
 * Lists filter comparison conditions, ranging from text matching to blank checks and ranges.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum FilterConditionEnum
{
    Contains,
    DoesNotContain,
    Equals,
    DoesNotEqual,
    BeginsWith,
    EndsWith,
    Blank,
    NotBlank,
    In,
    LessThan,
    GreaterThan,
    InRange
}
