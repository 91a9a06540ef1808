/*
 * Implements the print chart interface by handing every argument straight to the static
 * NPlot-based spectrum renderer; it holds no state of its own.
 */
using System.Drawing;
using Selratia.Biz.Interfaces;
using Selratia.Print;


namespace C15.Windows.UI.Charts
{
    public class ChartService : IChartService
    {
        public Image CreateSpectrumChartImage(ISpectrumMeas spectrumMeas, int width, int height, float dpi, bool autoZoom, double minValue, double maxValue, bool showLegend)
        {
            return Selratia.UI.Charts.QcSpectrumChartNplot.CreateSpectrumChartImage(spectrumMeas, width, height, dpi, autoZoom, minValue, maxValue, showLegend);
        }
    }
}
