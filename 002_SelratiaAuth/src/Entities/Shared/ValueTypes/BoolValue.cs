/*
 * Immutable wrapper around a bool; ToString yields "True" or "False".
 */
namespace Selratia.Auth.Entities.Shared.ValueTypes;

public class BoolValue(bool b)
{
    public override string ToString() => b.ToString();

    public bool GetValue()
    {
        return b;
    }
}
