/*
 * Logs every controller action at Information level as an MVC action filter. Before the action
 * runs, LogBefore builds a multi-line message with the controller and action route values, each
 * bound argument and the request path. After the action, LogAfter builds a one-line completion
 * notice.
 */
using System.Text;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Controllers.RestControllers.Proxy;

public class ControllerLoggingFilter : IActionFilter
{
    private readonly ILogger logger;

    public ControllerLoggingFilter(ILoggerFactory logger)
    {
        // All messages go under the category name ControllerLoggingFilter rather than the type's
        // full name.
        this.logger = logger.CreateLogger("ControllerLoggingFilter");
    }

    public void OnActionExecuted(ActionExecutedContext context)
    {
        logger.LogInformation(LogAfter(context));
    }

    public void OnActionExecuting(ActionExecutingContext context)
    {
        logger.LogInformation(LogBefore(context));
    }

    public string LogBefore(ActionExecutingContext context)
    {
        var sb = new StringBuilder();
        sb.AppendLine(
            $"Calling controller {context.RouteData.Values["controller"]} with action {context.RouteData.Values["action"]}"
        );

        // Imprimir parámetros de entrada:
        sb.AppendLine("Arguments:");
        foreach (var keyValuePair in context.ActionArguments)
        {
            // Each value is formatted through string interpolation, so a null argument prints as
            // empty text.
            sb.AppendLine($"Argument name: {keyValuePair.Key} | Argument value: {keyValuePair.Value}");
        }

        sb.AppendLine($"Path: {context.HttpContext.Request.Path}");
        sb.AppendLine($"----");
        return sb.ToString();
    }

    public string LogAfter(ActionExecutedContext context)
    {
        var sb = new StringBuilder();
        sb.Append(
            $"Action {context.RouteData.Values["action"]} or controller {context.RouteData.Values["controller"]} has been executed."
        );
        return sb.ToString();
    }
}
