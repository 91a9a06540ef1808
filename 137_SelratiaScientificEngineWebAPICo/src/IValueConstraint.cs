using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// A relative constraint's value: one value or a range. Sent as polymorphic JSON, the concrete
/// shape named by "valueConstraintType".
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "valueConstraintType")]
[JsonDerivedType(typeof(RelativeValueDto), "value")]
[JsonDerivedType(typeof(RelativeRangeDto), "range")]
public interface IValueConstraint;
