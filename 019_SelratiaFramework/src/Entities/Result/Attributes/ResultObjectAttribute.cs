namespace Selratia.Framework.Entities.Result.Attributes;

/// <summary>
/// Marks a type whose values are published as a result object: ResultMessageIdentifier names the
/// message it is sent under, ComputeKeyContextProvider the type that supplies its compute keys.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
public sealed class ResultObjectAttribute : Attribute
{
    public string? ResultMessageIdentifier { get; set; }

    public Type? ComputeKeyContextProvider { get; set; }
}
