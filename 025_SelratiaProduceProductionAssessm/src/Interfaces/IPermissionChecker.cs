using System.Security.Principal;
using Selratia.Permissions;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IPermissionChecker
    {
        /// <summary>
        /// Checks one Selratia permission against the given principal.
        /// </summary>
        bool HasColibriPermission(IPrincipal principal, Permission permission);
    }
}
