/*
 * Supplies display names for brand-related terms, looked up by tag in the en-US section. The first
 * lookup reads a platform-specific JSON dictionary (language, then tag, then text) from the
 * settings server and keeps it on the instance. If the setting is missing or empty, or loading
 * throws, the built-in English defaults are kept instead. Both public methods use the same lazy
 * loader, so the settings server is queried only until a dictionary has been stored. Missing
 * languages or tags yield null.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.SettingsServer.Client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Backend.Services;

public class CustomNamingService
{
    /// <summary>
    /// Every lookup uses this key; no other language section is ever chosen.
    /// </summary>
    private const string DefaultLanguage = "en-US";
    private readonly ILogger<CustomNamingService> logger;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly ISettingsServiceClient settingsServiceClient;

    private readonly Dictionary<string, Dictionary<string, string>> defaultCustomNameDictionary = new()
    {
        { "en-US", new Dictionary<string, string>
            {
                { "Brand", "Brand" },
                { "Brands", "Brands" },
                { "BrandStatus_Development", "Development" },
                { "BrandStatus_Approved", "Approved" },
                { "BrandStatus_Archived", "Archived" },
                { "BrandItem", "BrandItem" },
                { "BrandItems", "BrandItems" },
                { "Standard", "Standard" },
                { "Standards", "Standards" },
                { "Sub-Brand", "Sub-Brand" },
                { "Sub-Brands", "Sub-Brands" },
            }
        }
    };

    /// <summary>
    /// Null until the first successful load; afterwards it is returned as-is on every call.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>>? customNameDictionary;

    public CustomNamingService(
        ILogger<CustomNamingService> logger,
        IColibriPlatformProvider platformProvider,
        ISettingsServiceClient settingsServiceClient)
    {
        this.logger = logger;
        this.platformProvider = platformProvider;
        this.settingsServiceClient = settingsServiceClient;
        customNameDictionary = null;
    }

    private async Task<Dictionary<string, Dictionary<string, string>>> GetDictionaryInternalAsync(CancellationToken ct)
    {
        if (customNameDictionary != null)
        {
            return customNameDictionary;
        }

        var platform = platformProvider.GetPlatformId();
        Check.NullCheck(platform, "platformId");

        try
        {
            var customSetting = await settingsServiceClient.TryGetSetting(platform, Constants.CustomNamingDictionary);
            // A stored value replaces the defaults entirely. For example,
            // {"en-US":{"Brand":"Label"}} makes "Brand" resolve to "Label", but "Standards" then
            // resolves to null instead of falling back to the default text.
            customNameDictionary = string.IsNullOrEmpty(customSetting?.Value) ?
                defaultCustomNameDictionary :
                JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(customSetting.Value);
        }
        catch (Exception ex)
        {
            // Failures from the settings call or from malformed JSON are logged, and the defaults
            // are stored, so later calls do not retry.
            logger.LogError(ex, "Could not load custom naming dictionary.");
            customNameDictionary = defaultCustomNameDictionary;
        }

        // This is null only when the stored JSON deserializes to null, such as the literal null.
        // Nothing is cached in that case, and the next call loads again.
        return customNameDictionary ?? throw new NullReferenceException(nameof(customNameDictionary));
    }

    public async Task<string?> GetCorrespondingStringAsync(string tag, CancellationToken ct)
    {
        var dict = await GetDictionaryInternalAsync(ct);

        var targetLanguageDict = dict.TryGetValue(DefaultLanguage, out var value) ? value : null;

        if (targetLanguageDict == null)
        {
            return null;
        }

        return targetLanguageDict.TryGetValue(tag, out var str) ? str : null;
    }

    public async Task<Dictionary<string, Dictionary<string, string>>> GetDictionaryAsync(CancellationToken ct)
    {
        // Returns the cached dictionary itself, so changes the caller makes to it affect later
        // lookups on this instance.
        return await GetDictionaryInternalAsync(ct);
    }
}
