/*
 * Lists attribute value data types, with None as the default zero value.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum AttributeDataTypeEnum
{
    None,
    Numeric,
    String,
    Bool,
    RgbColor
}
