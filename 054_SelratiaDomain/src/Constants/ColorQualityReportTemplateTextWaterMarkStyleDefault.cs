using Selratia.Domain.Reporting;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Watermark text defaults. FontColor is a CSS rgba string whose alpha of 1 makes it fully
    /// opaque, and FontSize is a float of 9.
    /// </summary>
    public static class ColorQualityReportTemplateTextWaterMarkStyleDefault
    {
        public const string FontColor = "rgba(0, 0, 0, 1)";
        public const string Font = "Arial";
        public const float FontSize = 9;
        public const ColorQualityReportFontStyle FontStyle = ColorQualityReportFontStyle.Regular;
    }
}
