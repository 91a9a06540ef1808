/*
 * Sets UV handling as either a measurement condition or a cutoff, chosen in JSON by the
 * uvSettingType field.
 */
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "uvSettingType")]
[JsonDerivedType(typeof(MeasurementConditionSettingDto), "measurementCondition")]
[JsonDerivedType(typeof(UvCutoffSettingDto), "uvCutoff")]
public abstract record UvSettingDto;

public record MeasurementConditionSettingDto(MeasurementConditionEnum Condition) : UvSettingDto;
