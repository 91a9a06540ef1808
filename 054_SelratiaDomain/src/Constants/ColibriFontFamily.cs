/*
 * Immutable value holding one font family name, fixed at construction.
 */
namespace Selratia.Domain.Constants;

public class ColibriFontFamily
{
    public string Name { get; }

    public ColibriFontFamily(string name)
    {
        Name = name;
    }
}
