/*
 * Supplies a fixed default spectrum length, visible only inside this assembly.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    internal static class Constants
    {
        public static readonly int default_spectrum_length = 36;
    }
}
