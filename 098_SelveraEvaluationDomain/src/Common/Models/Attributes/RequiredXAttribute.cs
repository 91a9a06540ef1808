using System.ComponentModel.DataAnnotations;

namespace Selvera.Evaluation.Common.Models.Attributes;

/// <summary>
/// Marks a value that must be given: null, and for text an empty or blank string, fail
/// validation. A non-nullable value type always passes, since its default counts as given.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class RequiredXAttribute : ValidationAttribute
{
    public RequiredXAttribute() : base("The {0} field is required.")
    {
    }

    public override bool IsValid(object? value) =>
        value is not null && !(value is string text && string.IsNullOrWhiteSpace(text));
}
