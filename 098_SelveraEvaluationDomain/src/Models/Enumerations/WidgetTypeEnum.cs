/*
 * Lists widget kinds: grid, color difference plot and spectral curve.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum WidgetTypeEnum
{
    Grid,
    ColorDiffPlot,
    SpectralCurve
}
