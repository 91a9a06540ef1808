/*
 * Immutable user carrying only a name.
 */
namespace Selratia.Auth.Entities.ColibriUser;

public class ShallowColibriUser
{
    public ShallowColibriUser(string name)
    {
        Name = name;
    }
        
    public string Name { get; }
}
