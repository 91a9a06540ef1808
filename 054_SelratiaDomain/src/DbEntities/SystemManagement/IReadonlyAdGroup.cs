/*
 * Group reference exposing a Guid and a name through getters.
 */
namespace Selratia.Domain.DbEntities.SystemManagement;

public interface IReadonlyAdGroup
{
    Guid GetAdGroupOid();
    string GetAdGroupName();
}
