/*
 * Builds the informational messages to show at startup from stored settings. The only source here
 * is the global maintenance message setting, so the result holds either no entry or exactly one.
 */
namespace Selratia.Services.Messaging;

using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Tuples;
using Selratia.Localization.Abstractions;

/// <summary>
///   Provides functions to check for potential startup messages
/// </summary>
public class StartupInfoMessageChecker : IStartupInfoMessageChecker
{
	private readonly ISettingsRepository settingsRepository;

	public StartupInfoMessageChecker(ISettingsRepository settingsRepository)
	{
		this.settingsRepository = settingsRepository;
	}

	/// <summary> Returns info messages warning the user of something.</summary>
	/// <returns>The info messages</returns>
	public async Task<IReadOnlyCollection<ColibriInformation>> GetInfoMessagesAsync(CancellationToken ct = default)
	{
		var infoMessages = new List<ColibriInformation>();
		// The null-conditional check on the next line also covers a null settings result.
		var globalMaintenance = await this.settingsRepository.GetOrCreateGlobalMaintenanceMessageSettingsAsync(ct);
		// A message is produced only when the setting is active and its text is not blank; an
		// active setting with empty text still yields an empty list.
		if (globalMaintenance?.Active == true && !string.IsNullOrWhiteSpace(globalMaintenance.Message))
		{
			infoMessages.Add(new ColibriInformation(Domain.Constants.ColibriModule.General, LiteralsResx.MaintenanceMessage, globalMaintenance.Message));
		}

		return infoMessages;
	}
}
