/*
 * Wraps a string in a record so that instances compare by value and convert implicitly back to
 * string. ToString prints the bare string, and PrintMembers emits no member text.
 */
namespace Selratia.CustomProperties.Domain.ValueTypes;

public record EmptyString
{
    private readonly string emptyString;

    public EmptyString(string emptyString)
    {
        this.emptyString = emptyString;
    }

    public static implicit operator string(EmptyString nonEmptyString) => nonEmptyString.emptyString;

    public sealed override string ToString() => emptyString;

    protected virtual bool PrintMembers(System.Text.StringBuilder builder)
    {
        return false;
    }
}
