/*
 * Runs a controller action inside a database transaction for a given platform. The filter reads
 * the action argument named platform, and without one it runs the action with no transaction. With
 * one, it sets the platform id on the platform provider before fetching the database context. It
 * then begins a transaction, runs the action, and commits if the action left no exception,
 * otherwise rolling back.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Infrastructure.DbContext;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Controllers.RestControllers.Proxy;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
public class TransactionalAttribute : Attribute, IAsyncActionFilter
{
    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        var httpContext = context.HttpContext;
        var serviceProvider = httpContext.RequestServices;
        // Services come from the request scope because the attribute instance is not built by
        // dependency injection.
        ILogger<TransactionalAttribute> logger = serviceProvider.GetRequiredService<ILogger<TransactionalAttribute>>();
        try
        {
            var platformProvider = serviceProvider.GetRequiredService<IColibriPlatformProvider>();
            // A missing key and a null value both count as no platform, and a non-string value
            // makes the cast throw.
            context.ActionArguments.TryGetValue("platform", out var platformId);
            if (platformId == null)
            {
                logger.LogWarning(
                    $"TransactionalAttribute: No platform was passed to the API. Skipping transactions. [{httpContext.Request.Method}] [{httpContext.Request.Path}]"
                );
                await next();
                return;
            }

            //Todas las peticiones realizadas en el contexto de ésta petición van a la base de datos
            //referida por el platformId
            platformProvider.SetPlatformId((string)platformId);

            var dbContextProvider = serviceProvider.GetRequiredService<IDbContextProvider<PosDbContext>>();
            // The await using disposes the transaction when the method exits, even if commit or
            // rollback throws.
            await using var transaction = await dbContextProvider.GetDbContext().Database.BeginTransactionAsync();
            {
                var executed = await next();
                // Exceptions thrown by the action are captured on the executed context rather than
                // thrown here, so this check decides between commit and rollback.
                if (executed.Exception == null)
                {
                    //Parece que EntityFramework Context lo analiza todo y puede deshacer conflictos entre commands
                    await transaction.CommitAsync();
                }
                else
                {
                    await transaction.RollbackAsync();
                }
                //Si se vuelven a utilizar transacciones, hay que acordarse de esto
                //https://learn.microsoft.com/es-es/ef/core/change-tracking/miscellaneous#re-enabling-unsupported-transactions
            }
        }
        catch (Exception ex)
        {
            // Failures from resolving services, the platform cast or the transaction calls are
            // written to the console and the log, then rethrown unchanged.
            Console.WriteLine(ex);
            logger.LogError(
                ex,
                "Exception in Transactional Attribute.It is unlikely that the problem is due to the TransactionalAttribute itself.Check the inner exception for more detail. "
            );
            throw;
        }
    }
}
