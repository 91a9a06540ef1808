/*
 * Cuts a string to at most the given length, turning null or empty input into an empty string.
 */
namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro;

public static class PrismaProHelper
{
    public static string TrimValueToSize(string value, int size)
    {
        if (string.IsNullOrEmpty(value))
            return "";

        if (value.Length <= size)
            return value;

        return value.Remove(size);
    }
}
