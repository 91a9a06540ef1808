/*
 * Overprint ink composition bounds, from 0 to 100 as doubles.
 */
namespace Selratia.Domain.Constants;

public static class OverprintInkCompositionConstants
{
    public const double Min = 0;
    public const double Max = 100;
}
