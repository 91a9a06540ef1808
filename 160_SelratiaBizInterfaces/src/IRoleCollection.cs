/*
 * Declares a role collection that enumerates, adds and removes roles. AddRole takes no argument
 * and returns the new role, and Save and Reload are separate calls.
 */
using System.Collections.Generic;

namespace Selratia.Biz.Interfaces
{
    public interface IRoleCollection
    {
        IEnumerator<IRole> GetAllRoles();
        IRole AddRole();
        void RemoveRole(IRole role);
        void Save();
        void Reload();
    }
}
