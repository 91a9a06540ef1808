/*
 * Processes a service bus topic message inside its own DI scope and database transaction. Each
 * call creates a scope and sets the platform id on the scope's platform provider. It then opens a
 * transaction on the scope's PosDbContext, lets the message process itself with the scoped
 * services, and commits. Any exception is logged with the message type and platform id. A rollback
 * is then attempted if a transaction was started, and the exception is rethrown.
 */
using Microsoft.Extensions.Logging;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Infrastructure;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.Framework.ServiceBus.Interfaces;
using Selratia.Framework.ServiceBus.Messages;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.ColorHub.Services;

public class MessageProcessorService : IMessageProcessorService
{
    private readonly IServiceProvider serviceProvider;
    private readonly ILogger<MessageProcessorService> logger;

    public MessageProcessorService(
        IServiceProvider serviceProvider,
        ILogger<MessageProcessorService> logger
    )
    {
        this.serviceProvider = serviceProvider;
        this.logger = logger;
    }

    public async Task ProcessMessage(BaseTopicMessage message)
    {
        string? platformId = null;
        Microsoft.EntityFrameworkCore.Storage.IDbContextTransaction transaction = null;
        try
        {
            logger.LogDebug("Starting message processing for message type {msgType}", message.GetType().Name);
            using (var scope = serviceProvider.CreateScope())
            {
                // Get the platform ID
                var envName = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
                // The value depends only on ASPNETCORE_ENVIRONMENT: Development maps to local, and
                // any other value, including an unset variable, maps to the fixed host name.
                platformId = envName == "Development" ? "local" : "dev6.platform.example";

                logger.LogInformation("Platform Id for message processing: {platform}", platformId);
                // The platform id must be set before ProcessMessage, which receives this same
                // scope's provider.
                scope.ServiceProvider
                    .GetRequiredService<IColibriPlatformProvider>()
                    .SetPlatformId(platformId);

                // Start the transaction
                var dbContextProvider =
                    scope.ServiceProvider
                        .GetRequiredService<IDbContextProvider<PosDbContext>>();

                var dbContext = dbContextProvider.GetDbContext();

                transaction = await dbContext.Database.BeginTransactionAsync();

                using (transaction)
                {
                    // The message gets the scope's provider, so it resolves the same scoped
                    // instances this method used.
                    await message.ProcessMessage(scope.ServiceProvider);

                    await transaction.CommitAsync();
                }

                logger.LogInformation("Completed message processing for message type {msgType}", message.GetType().Name);
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex,
                "Exception thrown when processing message. Type: {msgType}, Platform Id: {platform}",
                message.GetType().Name,
                platformId);

            if (transaction != null)
                await transaction.RollbackAsync();
            // A bare throw keeps the original stack trace, so the caller sees the failure as it
            // happened.
            throw;
        }
    }
}
