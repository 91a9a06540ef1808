using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// A wet thickness: a value, a thickness definition, or opaque. Sent as polymorphic JSON, the
/// concrete shape named by "thicknessType".
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "thicknessType")]
[JsonDerivedType(typeof(ThicknessValueDto), "value")]
[JsonDerivedType(typeof(ThicknessDefinitionDto), "definition")]
[JsonDerivedType(typeof(OpaqueThicknessDto), "opaque")]
public interface IThickness;
