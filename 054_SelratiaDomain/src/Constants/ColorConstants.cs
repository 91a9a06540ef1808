/*
 * Holds CSS rgba color strings at half opacity for green, yellow, orange, red and an undefined
 * grey, plus an empty string.
 */
namespace Selratia.Domain.Constants
{
    public static class ColorConstants
    {
        public static readonly string GreenWithHalfOpacity = "rgba(0, 128, 0, 0.5)";
        public static readonly string YellowWithHalfOpacity = "rgba(255, 215, 0, 0.5)";
        public static readonly string OrangeWithHalfOpacity = "rgba(255, 165, 0, 0.5)";
        public static readonly string RedWithHalfOpacity = "rgba(255, 0, 0, 0.5)";
        public static readonly string UndefinedWithHalfOpacity = "rgba(136, 136, 136, 0.5)";
        public static readonly string Empty = "";
    }
}
