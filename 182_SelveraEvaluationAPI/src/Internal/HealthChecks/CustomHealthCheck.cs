using Microsoft.Extensions.Diagnostics.HealthChecks;

using System.Security.Cryptography;

namespace Selvera.Evaluation.API.Internal.HealthChecks;

/// <summary>
/// Example class in <see cref="Microsoft.Extensions.Diagnostics.HealthChecks.IHealthCheck"/> that return a random integer number between 0 and 100 and perform a check based on the value
/// </summary>
public class CustomHealthCheck : IHealthCheck
{
    /// <summary>
    /// Generates a random integer number between 0 and 100. 
    /// If the number is greater than or equal to 90 the system is unhealthy.
    /// If the number is greater than or equal to 50 (and less then 90) the system is degraded.
    /// If the number is less than 50 the system is healthy.
    /// This health check return the random number as metadata
    /// </summary>
    /// <param name="context">The <see cref="HealthCheckContext"/>.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context,
                                                    CancellationToken cancellationToken = default(CancellationToken))
    {
        var (result, randomNum) = GenerateRandomResult();

        // Only the status comes from result; the description and data are built here whatever that
        // status is.
        var healthCheckResultHealthy = new HealthCheckResult(
            result.Status,
            description: $"A random integer number between 0 and 100 is generated." +
            $"If the number is greater than or equal to 90 the system is unhealthy." +
            $"If the number is greater than or equal to 50 (and less then 90) the system is degraded." +
            $"If the number is less than 50 the system is healthy." +
            $"The generated number is {randomNum}",
            data: new Dictionary<string, object>() { { "random integer value", randomNum } });

        return Task.FromResult(healthCheckResultHealthy);
    }

    private static (HealthCheckResult, int) GenerateRandomResult()
    {
        // GetInt32(100) yields 0 to 99, so 100 never occurs. That gives roughly 10% unhealthy, 40%
        // degraded and 50% healthy.
        int randomNum = RandomNumberGenerator.GetInt32(100);
        // Arms are checked in order, so >= 90 must precede >= 50. For example, 95 is unhealthy, 50
        // is degraded and 49 is healthy.
        return randomNum switch
        {
            >= 90 => (HealthCheckResult.Unhealthy(), randomNum),
            >= 50 => (HealthCheckResult.Degraded(), randomNum),
            _ => (HealthCheckResult.Healthy(), randomNum),
        };
    }
}
