namespace Selratia.Framework.Domain.Attributes;

/// <summary>
/// Marks a domain type as a plain data carrier (a DTO): its values are copied as a whole and it
/// holds no rules of its own.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
public sealed class DTOAttribute : Attribute
{
}
