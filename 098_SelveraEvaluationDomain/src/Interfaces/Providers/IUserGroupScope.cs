/*
 * Declares a readable and writable group oid that may be null.
 */
namespace Selvera.Evaluation.Domain.Interfaces.Providers;
public interface IUserGroupScope
{
    Guid? GroupOid { get; set; }
}
