/*
 * Immutable RGB triple with an out-of-gamut flag, built only inside this assembly.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations
{ internal class ColorCoordRGB : IColorCoordRGB
    {
        public int R { get; }
        public int G { get; }
        public int B { get; }
        public bool IsOutOfGamut { get; }

        internal ColorCoordRGB(int r, int g, int b, bool isOutOfGamut)
        {
            // Masking with 255 keeps only the low 8 bits. For example, 256 becomes 0, 300 becomes
            // 44 and -1 becomes 255.
            R = r & 255;
            G = g & 255;
            B = b & 255;
            IsOutOfGamut = isOutOfGamut;
        }
    }
}
