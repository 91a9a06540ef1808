/*
 * Brand life-cycle states, with Undefined as the zero default.
 */
namespace Selratia.Domain.Constants
{
    public enum BrandLifeCycleStatusEnum
    {
        Undefined,
        Development,
        Approved,
        Archived
    }
}
