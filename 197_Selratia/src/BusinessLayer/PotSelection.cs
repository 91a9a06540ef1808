/*
 * Choice of pot count; Unchanged is zero, and each other value equals its count.
 */
namespace Selratia.BusinessLayer
{
    public enum PotSelection
    {
        Unchanged = 0,
        OnePot = 1,
        TwoPots = 2,
        ThreePots = 3
    }
}
