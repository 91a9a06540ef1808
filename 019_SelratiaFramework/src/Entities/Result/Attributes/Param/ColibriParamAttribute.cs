namespace Selratia.Framework.Entities.Result.Attributes.Param;

/// <summary>
/// Names the Colibri parameter that a member carries, so the member and the parameter can be
/// matched by name.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class ColibriParamAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
