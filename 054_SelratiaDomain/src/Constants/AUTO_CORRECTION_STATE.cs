/*
 * A short-backed state with values 0, 1 and 99, leaving a gap below ERROR.
 */
namespace Selratia.Domain.Constants
{
    public enum AUTO_CORRECTION_STATE : short
    {
        NOT_TRIED = 0,
        SUCCESSFULL = 1,
        ERROR = 99
    }
}
