/*
 * Column names for color difference values: the total DeltaE, its L, a, b, C and H parts, and a
 * contrast difference.
 */
namespace Selratia.Domain.Constants
{
    public static class DeltaColumns
    {
        public static string DeltaE = "DeltaE";
        public static string DeltaL = "DeltaL";
        public static string Deltaa = "Deltaa";
        public static string Deltab = "Deltab";
        public static string DeltaC = "DeltaC";
        public static string DeltaH = "DeltaH";

        public static string DeltaContrast = "DeltaContrast";
    }
}
