/*
 * Defines two restore phases, LOAD and SHOWN, in that declared order.
 */
namespace Selratia.BusinessObject
{
    public enum RESTORE_PHASE
    {
        LOAD,
        SHOWN
    }
}
