namespace Selratia.Framework.Entities.Result.Attributes;

/// <summary>
/// Marks a member that is published as a result attribute. PropertyPath is where its value is read
/// from, relative to RootPropertyPath when that is set; ComputedResultType is the type of a value
/// computed from that path, LocalizationResource the resource type of its display texts. A member
/// may carry several of these, one per source.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = true)]
public sealed class ResultAttributeAttribute : Attribute
{
    public string? RootPropertyPath { get; set; }

    public string? PropertyPath { get; set; }

    public Type? ComputedResultType { get; set; }

    public Type? LocalizationResource { get; set; }
}
