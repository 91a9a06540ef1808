/*
 * Wraps a collection of NonEmptyGuid as given, with no copy or null check. ToString ends each
 * entry with '|', so two entries give "a|b|".
 */
namespace Selratia.Auth.Entities.Shared.ValueTypes;

public class NonEmptyGuids
{
    private readonly IReadOnlyCollection<NonEmptyGuid> guids;

    public NonEmptyGuids(IReadOnlyCollection<NonEmptyGuid> guids)
    {
        this.guids = guids;
    }
    
    public override string ToString() => string.Concat(guids.Select(i => i.ToString() + "|"));

    public IReadOnlyCollection<NonEmptyGuid> GetValue()
    {
        return guids;
    }
}
