/*
 * Cost units, per kilogram (0) or per litre (1).
 */
namespace Selratia.Domain.Constants
{
    public enum COST_UNIT
    {
        PER_KILOGRAM = 0,
        PER_LITRE = 1
    }
}
