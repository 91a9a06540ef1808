/*
 * Describes a lifecycle state with a code and names, and checks for a ClaimsPrincipal whether the
 * user has permission, whether a given target state is allowed, and which target states are
 * allowed.
 */
using System.Security.Claims;

namespace Selratia.Domain.Interfaces.Biz;

public interface ILifeCycleStatus
{
    int Code { get; }
    string Name { get; }
    string NameUntranslated { get; }

    bool CurrentUserHasPermission(ClaimsPrincipal claimsPrincipal);

    bool TransitionAllowed(ILifeCycleStatus target, ClaimsPrincipal claimsPrincipal);

    ILifeCycleStatus[] GetAllowedTargetStates(ClaimsPrincipal claimsPrincipal);

    string ToString();
}
