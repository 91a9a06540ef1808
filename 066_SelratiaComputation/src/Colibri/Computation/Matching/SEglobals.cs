/*
 * Holds one shared integer constant, MAXPROBEN, set to 300.
 */
namespace Selratia.Computation.Colibri.Computation.Matching;

public static class SEglobals
{
    public const int MAXPROBEN = 300;
}
