/*
 * Answers permission checks by casting the principal to ClaimsPrincipal and delegating to its
 * extension method.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using System.Security.Claims;
using System.Security.Principal;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class PermissionChecker : IPermissionChecker
{
    /// <summary>
    /// Non-claims principals reach the extension as null.
    /// </summary>
    public bool HasColibriPermission(IPrincipal principal, Permission permission) => (principal as ClaimsPrincipal).HasColibriPermission(permission);
}
