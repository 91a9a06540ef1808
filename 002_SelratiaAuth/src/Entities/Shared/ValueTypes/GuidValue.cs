/*
 * Immutable wrapper around any Guid, Guid.Empty included, unlike NonEmptyGuid.
 */
namespace Selratia.Auth.Entities.Shared.ValueTypes;

public class GuidValue(Guid guid)
{
    public override string ToString() => guid.ToString();

    public Guid GetValue()
    {
        return guid;
    }
}
