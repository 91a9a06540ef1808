/*
 * Supplies platform-scoped configuration by first resolving the current platform id and then
 * fetching named settings for that platform from the settings service client. Every public lookup
 * goes through the same platform-id check. A missing platform id therefore raises
 * InvalidOperationException before any settings request is made.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.SettingsServer.Abstractions.Entities;

using Selratia.SettingsServer.Client;
using Selvera.Evaluation.Common.Constants;
using Selvera.Evaluation.Domain.Interfaces.Providers;

namespace Selvera.Evaluation.Infrastructure.Providers
{
    [ExcludeFromCodeCoverage]
    public class SettingsServiceProvider : ISettingsServiceProvider
    {
        private readonly ISettingsServiceClient _settingsServiceClient;
        private readonly IColibriPlatformProvider _platformProvider;

        public SettingsServiceProvider(
            ISettingsServiceClient settingsServiceClient,
            IColibriPlatformProvider platformProvider)
        {
            _settingsServiceClient = settingsServiceClient;
            _platformProvider = platformProvider;
        }

        public string GetPlatform()
        {
            return GetPlatformId();
        }

        public string GetConnectionString()
        {
            return GetSetting(SettingsKeys.EvaluationDatabase);
        }

        public string GetPlatformServicesUrl()
        {
            return GetSetting(SettingsKeys.PlatformServicesBackendUrl);
        }

        private string GetPlatformId()
        {
            return _platformProvider.GetPlatformId() 
                ?? throw new InvalidOperationException("No platformId found.");
        }

        private string GetSetting(string key)
        {
            var platformId = GetPlatformId();
            // Task.Run runs the async client call on the thread pool and the caller blocks on its
            // result, so this method stays synchronous. GetAwaiter().GetResult() rethrows a
            // failure directly rather than wrapped in AggregateException.
            var setting = Task.Run(() => _settingsServiceClient.GetSetting(platformId, key, false)).GetAwaiter().GetResult();
            return setting.Value;
        }
    }
}
