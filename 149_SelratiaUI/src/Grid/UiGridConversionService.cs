/*
 * Turns a column width and a grid width, written with comma or dot decimals, into width divided by
 * grid width; for example, 150 and 600 give 0.25 and true. An unparsable value, or a width of zero
 * or less, gives false with ratio 1.
 */
using System.Globalization;

namespace Selratia.Ui.Grid
{
    public class UiGridConversionService
    {
        public static bool GetColumnWidthRatio(string width, string gridWidth, out double ratio)
        {
            var parsedGridWidth = gridWidth.Replace(',', '.');
            var parsedWidth = width.Replace(',', '.');
            if (
                double.TryParse(parsedGridWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out var gridWidthValue) &&
                double.TryParse(parsedWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out var widthValue) &&
                widthValue > 0)
            {
                ratio = widthValue / gridWidthValue;
                return true;
            }

            ratio = 1;
            return false;
        }
    }
}
