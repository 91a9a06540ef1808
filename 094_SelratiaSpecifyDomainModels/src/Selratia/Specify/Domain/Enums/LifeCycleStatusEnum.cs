/*
 * Life-cycle states of a record, with Undefined as the zero default.
 */
namespace Selratia.Specify.Domain.Enums;

public enum LifeCycleStatusEnum
{
   Undefined = 0,
   Development = 1,
   Approved = 2,
   Expired = 3,
   Archived = 4,
   Historized = 5
}
