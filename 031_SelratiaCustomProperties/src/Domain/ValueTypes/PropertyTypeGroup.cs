/*
 * Types a non-empty Guid as a property type group, leaving validation to the NonEmptyGuid
 * constructor and adding a record-style ToString.
 */
using System.Text;

namespace Selratia.CustomProperties.Domain.ValueTypes;

/// <summary>
/// Represents a non-nullable Guid, that also can not be empty.
/// </summary>
public record PropertyTypeGroup : NonEmptyGuid
{
    public PropertyTypeGroup(Guid? nonEmptyGuid)
        : base(nonEmptyGuid)
    {
    }

 #region Overriden object methods of ValueObject
    /// <summary>
    /// Replaces the base ToString, which gives the bare Guid, with output that starts with
    /// "PropertyTypeGroup { " and ends with "}".
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new ();
        stringBuilder.Append(nameof(PropertyTypeGroup));
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }
#endregion
}
