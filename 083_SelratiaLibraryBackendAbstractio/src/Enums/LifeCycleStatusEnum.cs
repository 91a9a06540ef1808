/*
 * Lifecycle states numbered implicitly; the upper-case states continue from 6.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum LifeCycleStatusEnum
{
    Undefined,
    Development,
    Approved,
    Expired,
    Archived,
    Historized,
    IN_CREATION, IN_PROGRESS, CREATED, MODIFIED, DELETED,
}
