using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Criteria used to match UV settings.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "uvSettingFilterType")]
[JsonDerivedType(typeof(AnyUvSettingDto), "any")]
[JsonDerivedType(typeof(ExactUvSettingDto), "exact")]
public abstract record UvSettingFilterDto;

/// <summary>
/// Match any UV setting.
/// </summary>
public record AnyUvSettingDto : UvSettingFilterDto;

/// <summary>
/// Match UV settings equal to the given setting.
/// </summary>
public record ExactUvSettingDto(UvSettingDto UvSetting) : UvSettingFilterDto;
