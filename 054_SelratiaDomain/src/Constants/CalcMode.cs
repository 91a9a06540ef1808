/*
 * Two directions of conversion between solids and batch amounts.
 */
namespace Selratia.Domain.Constants
{
    public enum CalcMode
    {
        Solids2Batch,

        Batch2Solids
    }
}
