/*
 * Default spectral value bounds as integers: minimum 0, maximum 1.
 */
namespace Selratia.Domain.Constants;

public static class SpectralCurvesDefault
{
    public const int minSpectralValue = 0;
    public const int maxSpectralValue = 1;
}
