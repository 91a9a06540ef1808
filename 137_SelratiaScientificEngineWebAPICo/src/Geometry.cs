/*
 * Colorimetric geometries as integer values from 1 to 32, with none at zero, so default(Geometry)
 * names no member; SpectrumFormatDto uses the nullable Geometry? for an unset geometry.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the colorimetric geometry.
/// </summary>
public enum Geometry
{
#pragma warning disable CS1591
    D8Sci = 0x00000001,
    D8Sce = 0x00000002,
    D8Transmission = 0x00000003,
    D0Sci = 0x00000004,
    D0Sce = 0x00000005,
    D0Transmission = 0x00000006,
    FortyfiveZero = 0x00000007,
    ZeroZero = 0x00000008,
    Ma3_25 = 0x00000009,
    Ma3_45 = 0x0000000A,
    Ma3_75 = 0x0000000B,
    Ma4_20 = 0x0000000C,
    Ma4_30 = 0x0000000D,
    Ma4_45 = 0x0000000E,
    Ma4_75 = 0x0000000F,
    Ma5_15 = 0x00000010,
    Ma5_25 = 0x00000011,
    Ma5_45 = 0x00000012,
    Ma5_75 = 0x00000013,
    Ma5_110 = 0x00000014,
    Ma6_15neg = 0x00000015,
    Ma6_15 = 0x00000016,
    Ma6_25 = 0x00000017,
    Ma6_45 = 0x00000018,
    Ma6_75 = 0x00000019,
    Ma6_110 = 0x0000001A,
#pragma warning restore CS1591
    /// <summary>
    /// These take implicit values that continue after Ma6_110 (0x1A): D8 is 27, Ma3Circular 28, and
    /// so on to Transmission at 32.
    /// </summary>
    D8, Ma3Circular, Ma4Circular, Ma5Planar, Ma6Planar, Transmission,
}
