namespace Selratia.Compute.Attributes.Abstractions.Interfaces.Metadata;

/// <summary>
/// Gives the type a member's value has when it is used as a compute key.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class ComputeKeyTypeAttribute(Type keyType) : Attribute
{
    public Type KeyType { get; } = keyType;
}
