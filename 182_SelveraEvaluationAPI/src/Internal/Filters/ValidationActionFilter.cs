/*
 * Before each action runs, this filter checks each non-null argument with a FluentValidation
 * validator registered in DI for that argument's runtime type. Arguments with no registered
 * validator are skipped. The first argument that fails throws RequestValidationException, with all
 * its messages joined by "; ", so the action runs only when every checked argument passes.
 */
using Selvera.Evaluation.Common.Exceptions;
using FluentValidation;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Selvera.Evaluation.API.Internal.Filters;

internal sealed class ValidationActionFilter : IAsyncActionFilter
{
    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        foreach (var arg in context.ActionArguments.Values)
        {
            if (arg is null)
            {
                continue;
            }

            // The exact runtime type is used, so a validator registered only for a base type is
            // not found.
            var validatorType = typeof(IValidator<>).MakeGenericType(arg.GetType());

            if (context.HttpContext.RequestServices.GetService(validatorType) is not IValidator validator)
            {
                continue;
            }

            var result = await validator.ValidateAsync(
                new ValidationContext<object>(arg),
                context.HttpContext.RequestAborted
            );

            if (!result.IsValid)
            {
                throw new RequestValidationException(
                    string.Join("; ", result.Errors.Select(e => e.ErrorMessage))
                );
            }
        }

        // The action runs only after every argument has been checked.
        await next();
    }
}
