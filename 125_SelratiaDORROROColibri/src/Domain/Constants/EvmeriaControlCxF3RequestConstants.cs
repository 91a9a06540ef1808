/*
 * Fixed values for CxF3 requests: the file type marker, absorbency label and scale, default ink
 * film thickness, warning thresholds, and the default recipe count.
 */
namespace Selratia.DORRORO.Colibri.Domain.Constants;

public static class EvmeriaControlCxF3RequestConstants
{
    public const string FileTypValue = "ColibriRequest";
    public const string AbsorbencyLabel = "Absorbency";
    public const double AbsorbencyScale = 100.0;
    public const double DefaultInkFilmThickness = 1.0;
    public const double LValueForDarkSubstrateWarning = 5.0;
    public const double ThresholdForLargeDeltaEWarning = 10.0;
    public const int DefaultNumberOfRecipes = 3;
}
