/*
 * Cutoff options with fixed numbers from 0 to 6; the M2 variants come after M3.
 */
namespace Selratia.ColorHub.Domain.ColorAggregate;

public enum Cutoff
{
    M0 = 0,
    M1 = 1,
    M2 = 2,
    M3 = 3,
    M2_400 = 4,
    M2_420 = 5,
    M2_460 = 6
}
