/*
 * Action filter that, unless the endpoint's metadata carries SkipUserGroupScopeAttribute, awaits
 * the user group service's ResolveUserGroupOidAsync before running the action.
 */
using Selvera.Evaluation.API.Internal.Attributes;
using Selvera.Evaluation.Application.Services.Interfaces;

using Microsoft.AspNetCore.Mvc.Filters;

namespace Selvera.Evaluation.API.Internal.Filters;

internal sealed class UserGroupScopeActionFilter : IAsyncActionFilter
{
    private readonly IUserGroupService _userGroupService;

    public UserGroupScopeActionFilter(IUserGroupService userGroupService)
    {
        _userGroupService = userGroupService;
    }

    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        if (context.ActionDescriptor.EndpointMetadata.OfType<SkipUserGroupScopeAttribute>().Any())
        {
            await next();
            return;
        }
        // RequestAborted lets the resolution stop if the client disconnects. If this call throws,
        // next is never reached and the action does not run.
        await _userGroupService.ResolveUserGroupOidAsync(context.HttpContext.RequestAborted);
        await next();
    }
}
