/*
 * Declares a service that renders a spectrum measurement into a chart Image of the requested pixel
 * size.
 */
using Selratia.Biz.Interfaces;
using System.Drawing;

namespace Selratia.Print;

public interface IChartService
{
	Image CreateSpectrumChartImage(ISpectrumMeas spectrumMeas, int width, int height, float dpi, bool autoZoom, double minValue, double maxValue, bool showLegend);
}
