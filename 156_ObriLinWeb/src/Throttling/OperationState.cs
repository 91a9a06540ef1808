/*
 * Seven states that, together with OperationEnum, select a semaphore in the session lock object.
 */
namespace ObriLin.Web.Throttling
{
    public enum OperationState
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G
    }
}
