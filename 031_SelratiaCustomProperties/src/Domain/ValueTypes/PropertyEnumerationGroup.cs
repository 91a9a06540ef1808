/*
 * Gives the non-empty Guid its own record type for enumeration groups; records also compare by
 * type, so this never equals a PropertyTypeGroup holding the same Guid.
 */
using System.Text;

namespace Selratia.CustomProperties.Domain.ValueTypes;

/// <summary>
/// Represents a non-nullable Guid, that also can not be empty.
/// </summary>
public record PropertyEnumerationGroup : NonEmptyGuid
{
    public PropertyEnumerationGroup(Guid? nonEmptyGuid)
        : base(nonEmptyGuid)
    {
    }

 #region Overriden object methods of ValueObject
    public override string ToString()
    {
        StringBuilder stringBuilder = new ();
        stringBuilder.Append(nameof(PropertyEnumerationGroup));
        stringBuilder.Append(" { ");
        // A space before the closing brace is added only when PrintMembers wrote some member text.
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }
#endregion
}
