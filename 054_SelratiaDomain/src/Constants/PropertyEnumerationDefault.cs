/*
 * Default result cap of 20 for property enumerations.
 */
namespace Selratia.Domain.Constants;

public static class PropertyEnumerationDefault
{
    public const int MaxResults = 20;
}
