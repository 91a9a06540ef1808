/*
 * Turns a nullable integer cut-off code into a text label by testing the known codes in a fixed
 * order; any value that no branch names, including null, falls through to "Undefined".
 */
namespace Selratia.Library.Backend.Adapters.Entities.Mappings;

public static class CutOffMap
{
    public static string FromIntValueToStringDescription(int? cutoff)
    {
        // Null and -200 both give "Undefined", the same label as the final fallback branch.
        if (cutoff is null or -200)
        {
            return "Undefined";
        }
        else if (cutoff == -999)
        {
            return "Wildcard";
        }
        else if (cutoff == -99)
        {
            return "UserIllumination";
        }
        else if (cutoff == -6 || cutoff == -5 || cutoff == -1)
        {
            return "M1";
        }
        else if (cutoff == 400)
        {
            return "M2_400";
        }
        else if (cutoff == 420)
        {
            return "M2_420";
        }
        else if (cutoff == 460)
        {
            return "M2_460";
        }
        else if (cutoff == 100)
        {
            return "M2";
        }
        else if (cutoff == -2)
        {
            return "M3";
        }
        else if (cutoff is >= 0 and <= 99)
        {
            return "M0";
        }
        else
        {
            return "Undefined";
        }
    }
}
