/*
 * Immutable carrier for a technical detail string, set once at construction.
 */
namespace Selratia.DORRORO.Colibri.Domain.Constants;

public class SystemInfo
{
    public SystemInfo(string techDetails)
    {
        TechDetails = techDetails;
    }

    public string TechDetails { get; }
}
