using Microsoft.AspNetCore.Authorization;

namespace ObriLin.Web.Authorization;

// Dummy class to implement the interface
public class BelvanoAuthorizationRequirement : IAuthorizationRequirement
{
}
