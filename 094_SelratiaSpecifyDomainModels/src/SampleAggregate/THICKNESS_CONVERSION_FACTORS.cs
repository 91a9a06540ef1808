/*
 * Multipliers from each thickness unit to millimeters. ThicknessUnit multiplies by them going to
 * millimeters and divides by them coming back.
 */
namespace Selratia.Specify.Domain.Models.SampleAggregate;

public static class THICKNESS_CONVERSION_FACTORS
{
   public const double microns2mm = 0.001;
   public const double inches2mm = 25.4;
   public const double mils2mm = 0.0254;
   public const double g_m2_2mm = 0.001;
   public const double cm3pm2ToMm = 0.001;
   public const double bcmToMm = 0.0015500031000062;
}
