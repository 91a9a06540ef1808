/*
 * Holds one URL string, set at construction and writable afterwards.
 */
namespace Selratia.ColorHub.Services;

public class OneTimeLink
{
    public OneTimeLink(string url)
    {
        Url = url;
    }

    public string Url { get; set; }
}
