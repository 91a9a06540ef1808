/*
 * Measurement angles whose integer values equal the angle in degrees, so a cast gives degrees
 * directly; Diffuse is 0.
 */
namespace Selratia.Compute.Abstractions.Enums;

public enum AspecularAngleEnum
{
    Diffuse,
    AMinus15 = -15,
    A15 = 15,
    A20 = 20,
    A25 = 25,
    A30 = 30,
    A45 = 45,
    A75 = 75,
    A110 = 110,
}
