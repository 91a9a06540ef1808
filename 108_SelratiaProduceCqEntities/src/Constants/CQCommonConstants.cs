/*
 * Holds one shared double constant, EPSILON, equal to 1e-7.
 */
namespace Selratia.Produce.Cq.Entities.Constants
{
    public static class CQCommonConstants
    {
        public const double EPSILON = 0.0000001;
    }
}
