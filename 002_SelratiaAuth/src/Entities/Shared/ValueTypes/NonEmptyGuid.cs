/*
 * Wraps a Guid that the constructor guarantees is not Guid.Empty, so every instance holds a
 * non-empty identifier.
 */
namespace Selratia.Auth.Entities.Shared.ValueTypes;

public class NonEmptyGuid
{
    private readonly Guid guid;

    public NonEmptyGuid(Guid guid)
    {
        if (guid == Guid.Empty)
            throw new ArgumentException("Must not be empty");
        
        this.guid = guid;
    }

    public override string ToString() => guid.ToString();

    public Guid GetValue()
    {
        return guid;
    }
}
