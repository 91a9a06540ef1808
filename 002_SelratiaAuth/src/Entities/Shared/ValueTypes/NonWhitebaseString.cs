/*
 * Holds a string that is never null or blank. The constructor throws ArgumentException for null,
 * "" or spaces only, and keeps other strings untrimmed.
 */
namespace Selratia.Auth.Entities.Shared.ValueTypes;

public class NonWhitebaseString
{
    private readonly string str;

    public NonWhitebaseString(string str)
    {
        if (string.IsNullOrWhiteSpace(str))
            throw new ArgumentException("str must not be null or whitespace");

        this.str = str;
    }

    public override string ToString() => str;

    public string GetValue()
    {
        return str;
    }
}
