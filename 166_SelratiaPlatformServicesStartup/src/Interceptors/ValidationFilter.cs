/*
 * Validates MVC action arguments with FluentValidation before the action runs: for each non-null
 * argument it asks the service provider for an IValidator of the argument's runtime type, and the
 * first argument that fails ends the request with a 400 result holding one ProblemDetails per
 * error; arguments without a registered validator pass unchecked.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Selratia.PlatformServices.Startup.Interceptors
{
    public class ValidationFilter(IServiceProvider serviceProvider) : IAsyncActionFilter
    {
        readonly IServiceProvider _serviceProvider=serviceProvider;

        public async Task OnActionExecutionAsync(ActionExecutingContext context,ActionExecutionDelegate next)
        {
            foreach(var argument in context.ActionArguments.Values)
            {
                if(argument is null)
                    continue;

                // The runtime type is used, so a derived argument needs a validator for its
                // concrete type.
                Type validatorType=typeof(IValidator<>).MakeGenericType(argument.GetType());
                if(_serviceProvider.GetService(validatorType) is not IValidator validator)
                    continue;

                var validationResult=await validator.ValidateAsync(new ValidationContext<object>(argument));
                if(validationResult.IsValid)
                    continue;

                context.Result=new ObjectResult(validationResult.Errors.Select(e => new ProblemDetails
                {
                    Status=StatusCodes.Status400BadRequest,
                    //This can match automaticly the error in UI 
                    Extensions={["code"]=e.ErrorCode??e.PropertyName,["description"]=e.ErrorMessage},
                }).ToArray())
                {
                    StatusCode=StatusCodes.Status400BadRequest
                };
                // Returning without calling next skips the action and any later arguments.
                return;
            }

            await next();
        }
    }
}
