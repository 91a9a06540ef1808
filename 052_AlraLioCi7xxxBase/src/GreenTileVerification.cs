/*
 * Supplies default verification settings: enabled, with a maximum delta E of 0.1.
 */
namespace AlraLioCi7xxxBase
{
    public static class GreenTileVerification
    {
        public static bool DefaultActiveState()
        {
            return true;
        }

        public static double DefaultMaxDeltaE()
        {
            return 0.1;
        }
    }
}
