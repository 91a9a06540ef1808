/*
 * Decides whether a CIE LCh colour falls inside a near-neutral region: any chroma above 20 fails.
 * Below that, the allowed lightness range narrows as chroma rises, with separate tables for three
 * hue bands.
 */
namespace Selratia.Compute.Services.Colorimetry
{
    public static class UbuntCalculator
    {
        public static bool Unbunt(double cieL, double cieC, double cieh)
        {
            // A chroma of exactly 20 passes this test and is then checked against the band tables.
            if (cieC > 20)
            {
                return false;
            }


            // Hue below 45 or above 315; an angle of exactly 45 or 315 falls to the else branch.
            if ((cieh < 45) || (cieh > 315))
            {
                // The tests are not exclusive: every threshold the chroma exceeds applies its
                // lightness window. For example, C = 12 at L = 88 fails the 20 to 85 window used
                // for chroma above 10.
                if (cieC>15)
                if ((cieL > 60) || (cieL < 30)) return false;
                if (cieC > 10)
                    if ((cieL > 85) || (cieL < 20)) return false;
                if (cieC > 7)
                    if ((cieL > 92) || (cieL < 14)) return false;
                if (cieC > 5)
                    if ((cieL > 95) || (cieL < 7)) return false;
                if (cieC > 2.8)
                    if ((cieL > 97) || (cieL < 5)) return false;
                // Chroma at or below 0.5 passes at any lightness.
                if (cieC > 0.5)
                    if ((cieL > 99) || (cieL < 1)) return false;
            }
            else
            {
                // Hue strictly between 135 and 225; 135 and 225 themselves use the last table.
                if ((cieh > 135) && (cieh < 225))
                {
                    if (cieC > 15)
                        if ((cieL > 6) || (cieL < 3.5)) return false;
                    if (cieC > 10)
                        if ((cieL > 9) || (cieL < 1)) return false;
                    if (cieC > 7)
                        if ((cieL > 15) || (cieL < 0.5)) return false;
                    if (cieC > 5)
                        if ((cieL > 20) || (cieL < 0.2)) return false;
                    if (cieC > 3)
                        if ((cieL > 30) || (cieL < 0.1)) return false;
                    if (cieC > 0.5)
                        if ((cieL > 40) || (cieL < 0.05)) return false;
                }
                else
                { 
                    if (cieC>15)
                        if ((cieL > 55) || (cieL < 20)) return false;
                    if (cieC > 10)
                        if ((cieL > 81) || (cieL < 15)) return false;
                    if (cieC > 7)
                        if ((cieL > 90) || (cieL < 10)) return false;
                    if (cieC > 5)
                        if ((cieL > 93) || (cieL < 6)) return false;
                    if (cieC > 3)
                        if ((cieL > 94) || (cieL < 1)) return false;
                    // In this band the last threshold is 0.97, so chroma at or below it passes at
                    // any lightness.
                    if (cieC > 0.97)
                        if ((cieL > 98) || (cieL < 0.15)) return false;
           
                }
               
            }
            return true;
        }
    }
}
