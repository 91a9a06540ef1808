namespace Selratia.Produce.Cq.Entities;

/// <summary>
/// Ties an enum member to its display text: the key ResourceKey in the resource file ResourceFile.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class LocalizationTagAttribute : Attribute
{
    public string? ResourceFile { get; set; }

    public string? ResourceKey { get; set; }
}
