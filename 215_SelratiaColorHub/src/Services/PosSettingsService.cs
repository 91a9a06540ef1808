/*
 * Reads and updates point-of-sale configuration that is stored as string-valued settings rows,
 * fetched from the settings repository by fixed ids or by name. Typed getters turn a row's text
 * into a Guid, an enum value, a number or a coefficient record. They throw a setting-specific
 * exception when the row is missing or blank, and a parse exception when its text does not
 * convert. The three maximum delta values are read by name once and then kept in instance
 * properties, with zero meaning not yet loaded. A CRUD group lists and updates settings and seeds
 * missing ones from the initial defaults table.
 */
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.Settings;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.ColorHub.Services;
public class PosSettingsService : IPosSettingsService
{
    /// <summary>
    /// These fallbacks are used by GetDeltaE only when no row with the matching name exists; an
    /// existing row never falls back to them.
    /// </summary>
    private const double DefaultDeltaE = 2;
    private const double DefaultDeltaETarget = 0.01;
    private const double DefaultDeltaEName = 20;
    private readonly IPosSettingsRepository posSettingsRepository;

    /// <summary>
    /// These are per-instance caches for the delta getters. Zero marks "not loaded", so a setting
    /// stored as 0 is never cached and is read from the repository on every call.
    /// </summary>
    private double MaxDeltaE { get; set; }
    private double MaxDeltaEName { get; set; }
    private double MaxDeltaETarget { get; set; }

    public PosSettingsService(
        IPosSettingsRepository posSettingsRepository)
    {
        this.posSettingsRepository = posSettingsRepository;
    }

    #region Assignment
    /// <summary>
    /// True only when the row exists and its value is non-empty, so callers can check this before
    /// ClosedAssignmentCollectionGuid to avoid its exceptions.
    /// </summary>
    public async Task<bool> ClosedAssignmentCollectionDefined()
    {
        return await SettingHasValue(Constants.ClosedAssignmentCollectionSettingOid);
    }

    public async Task<Guid> ClosedAssignmentCollectionGuid()
    {
        Setting assignmentsCollectionSetting = await posSettingsRepository.FindById(Constants.ClosedAssignmentCollectionSettingOid);
        String assignmentsCollection = assignmentsCollectionSetting?.Value;
        // The null-conditional read makes a missing row and an empty value behave alike, and both
        // give the "no collection" exception. A value such as "abc" passes this check and then
        // fails the Guid parse below with a plain Exception.
        if (String.IsNullOrEmpty(assignmentsCollection))
        {
            throw new NoFastTrackCollectionDefinedException();
        }
        if (!Guid.TryParse(assignmentsCollection, out Guid assignmentsCollectionGuid))
        {
            throw new Exception("Could not parse setting '" + assignmentsCollection + "' to fast-track collection.");
        }
        return assignmentsCollectionGuid;
    }

    #endregion

    #region Recipe forwarding
    /// <summary>
    /// Returns null when the row is missing or has no value, while the assignment getters below
    /// return an empty string in that case, so callers must handle each shape.
    /// </summary>
    public async Task<String?> GetRecipeDispatchUrl()
    {
        return (await posSettingsRepository.FindById(Constants.RecipeForwardingUrlOid))?.Value;
    }

    public async Task<String?> GetRecipeDispatchApiKey()
    {
        return (await posSettingsRepository.FindById(Constants.RecipeForwardingApiKeyOid))?.Value;
    }
    #endregion

    #region Assignment forwarding
    public async Task<String> GetAssignmentDispatchUrl()
    {
        // The ?? "" turns both a missing row and a null value into an empty string.
        return (await posSettingsRepository.FindById(Constants.AssignmentForwardingUrlOid))?.Value ?? "";
    }

    public async Task<String> GetAssignmentDispatchApiKey()
    {
        return (await posSettingsRepository.FindById(Constants.AssignmentForwardingApiKeyOid))?.Value ?? "";
    }
    #endregion

    #region Shade forwarding
    public async Task<String?> GetShadeDispatchUrl()
    {
        return (await posSettingsRepository.FindById(Constants.ShadeForwardingUrlOid))?.Value;
    }

    public async Task<String?> GetShadeDispatchApiKey()
    {
        return (await posSettingsRepository.FindById(Constants.ShadeForwardingApiKeyOid))?.Value;
    }
    #endregion


    #region Common
    /// <summary>
    /// The four getters in this group share one shape: a missing row or a null or empty value
    /// throws the named exception, and otherwise the raw text is returned unchanged.
    /// </summary>
    public async Task<String> GetFastTrackRecipePushOption()
    {
        Setting? setting = await posSettingsRepository.FindById(Constants.RecipePushOptionSettingOid);
        if (String.IsNullOrEmpty(setting?.Value))
        {
            throw new NoFastTrackRecipePushOptionSelectedException();
        }
        return setting.Value;
    }

    public async Task<String> GetRecipeMaterialNumberKey()
    {
        Setting? setting = await posSettingsRepository.FindById(Constants.RecipeSkuPropertyTypeIdOid);
        if (String.IsNullOrEmpty(setting?.Value))
        {
            throw new NoMaterialNumberKeyDefinedException();
        }
        return setting.Value;
    }

    public async Task<String> GetShadeSkuPushOption()
    {
        Setting setting = await posSettingsRepository.FindById(Constants.ShadeSkuPushOptionSettingOid);
        if (String.IsNullOrEmpty(setting?.Value))
        {
            throw new NoFastTrackRecipePushOptionSelectedException();
        }
        return setting.Value;
    }

    public async Task<String> GetShadeMaterialNumberKey()
    {
        Setting? setting = await posSettingsRepository.FindById(Constants.ShadeSkuPropertyTypeIdOid);
        if (String.IsNullOrEmpty(setting?.Value))
        {
            throw new NoMaterialNumberKeyDefinedException();
        }
        return setting.Value;
    }

    public async Task<MeasurementGeometryEnum> GetSpectrumConditionEnumSetting()
    {
        var setting = await posSettingsRepository.FindById(Constants.DefaultMeasurementGeometryOid);
        if (string.IsNullOrEmpty(setting?.Value))
        {
            throw new NoSpectrumConditionDefinedException();
        }

        // The text must parse as an integer and also match a defined member. For example, "99"
        // parses but is rejected if no member has that value, rather than being cast to an
        // undefined enum value.
        if (int.TryParse(setting.Value, out int enumValueInt) && Enum.IsDefined(typeof(MeasurementGeometryEnum), enumValueInt))
        {
            return (MeasurementGeometryEnum)enumValueInt;
        }
        throw new Exception("Could not parse saved SpectrumConditionSetting. Found value: " + setting.Value);
    }

    /// <summary>
    /// Shared by the four illuminant observer getters. The display name is used only in the
    /// exception messages, so each caller reports which setting is absent or cannot be parsed.
    /// </summary>
    public async Task<IlluminantObserverEnum> GetIlluminantObserver(Guid illuminantObserverId, String illuminantObserverSettingName)
    {
        var setting = await posSettingsRepository.FindById(illuminantObserverId);
        if (string.IsNullOrEmpty(setting?.Value))
        {
            throw new SettingNotDefinedException(illuminantObserverSettingName);
        }
        if (int.TryParse(setting.Value, out int intValue) && Enum.IsDefined(typeof(IlluminantObserverEnum), intValue))
        {
            return (IlluminantObserverEnum)intValue;
        }

        throw new SettingParseException(illuminantObserverSettingName, setting.Value);
    }

    public async Task<IlluminantObserverEnum> GetDefaultIlluminantObserver()
    {
        return await GetIlluminantObserver(Constants.DefaultIlluminantObserverOid, "Default Illuminant Observer");
    }

    public async Task<IlluminantObserverEnum> GetRgbIlluminantObserver()
    {
        return await GetIlluminantObserver(Constants.RgbIlluminantObserverOid, "Default Rgb Illuminant Observer");
    }

    public async Task<IlluminantObserverEnum> GetIndex1IlluminantObserver()
    {
        return await GetIlluminantObserver(Constants.Index1IlluminantObserverOid, "Index 1 Illuminant Observer");
    }

    public async Task<IlluminantObserverEnum> GetIndex2IlluminantObserver()
    {
        return await GetIlluminantObserver(Constants.Index2IlluminantObserverOid, "Index 2 Illuminant Observer");
    }

    /// <summary>
    /// The first call, with the cache at zero, reads "DeltaEColorName", giving 20 if the row is
    /// absent. Later calls return the cached value without touching the repository.
    /// </summary>
    public async Task<Double> GetMaximumDeltaForNames()
    {
        if (MaxDeltaEName == 0)
        {
            MaxDeltaEName = await GetDeltaE("DeltaEColorName", DefaultDeltaEName);
        }
        return MaxDeltaEName;
    }

    public async Task<Double> GetMaximumDeltaTargetShade()
    {
        if (MaxDeltaETarget == 0)
        {
            MaxDeltaETarget = await GetDeltaE("DeltaETarget", DefaultDeltaETarget);
        }
        return MaxDeltaETarget;
    }

    /// <summary>
    /// Same lazy pattern as above: a missing "DeltaE" row yields 2, which is then cached.
    /// </summary>
    public async Task<Double> GetMaximumDelta()
    {
        if (MaxDeltaE == 0)
        {
            MaxDeltaE = await GetDeltaE("DeltaE", DefaultDeltaE);
        }
        return MaxDeltaE;
    }

    /// <summary>
    /// Fetches the three coefficient rows in one repository call and then requires each of them,
    /// checking in KL, KC, KH order. A missing row throws NoColorimetricDefaultDefinedException and
    /// a value that cannot be parsed throws SettingParseException.
    /// </summary>
    public async Task<DeltaE2000Default> GetColorimetricDefaultDeltaE2000()
    {
        var list = new List<Guid>() { Constants.ColorimetricDefaultE00KlOid, Constants.ColorimetricDefaultE00KcOid, Constants.ColorimetricDefaultE00KhOid };
        var settings = await posSettingsRepository.FindByIds(list);

        // ToDictionary throws ArgumentException if the repository returns two rows with the same
        // Id.
        var settingDictionary = settings.ToDictionary(s => s.Id);
        double KL, KC, KH;
        if (settingDictionary.TryGetValue(Constants.ColorimetricDefaultE00KlOid, out var setting))
        {
            // The invariant culture with NumberStyles.Any reads "1.5" as 1.5 on any server locale,
            // while "1,5" takes the comma as a thousands separator and gives 15.
            if (double.TryParse(setting.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double value))
            {
                KL = value;
            }
            else
            {
                // A null value also fails TryParse and ends up here.
                throw new SettingParseException("Colorimetric default E00 KL", setting.Value!);
            }
        }
        else
        {
            throw new NoColorimetricDefaultDefinedException("Colorimetric default E00 KL");
        }

        if (settingDictionary.TryGetValue(Constants.ColorimetricDefaultE00KcOid, out var setting2))
        {
            if (double.TryParse(setting2.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double value))
            {
                KC = value;
            }
            else
            {
                throw new SettingParseException("Colorimetric default E00 KC", setting2.Value!);
            }
        }
        else
        {
            throw new NoColorimetricDefaultDefinedException("Colorimetric default E00 KC");
        }

        if (settingDictionary.TryGetValue(Constants.ColorimetricDefaultE00KhOid, out var setting3))
        {
            if (double.TryParse(setting3.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double value))
            {
                KH = value;
            }
            else
            {
                throw new SettingParseException("Colorimetric default E00 KH", setting3.Value!);
            }
        }
        else
        {
            throw new NoColorimetricDefaultDefinedException("Colorimetric default E00 KH");
        }
        return new DeltaE2000Default(KL, KC, KH);
    }

    /// <summary>
    /// Same procedure as the E2000 getter, for the two CMC coefficients, with L checked before C.
    /// </summary>
    public async Task<DeltaECmcDefault> GetColorimetricDefaultDeltaECmc()
    {
        var list = new List<Guid>() { Constants.ColorimetricDefaultCmcLOid, Constants.ColorimetricDefaultCmcCOid };
        var settings = await posSettingsRepository.FindByIds(list);

        var settingDictionary = settings.ToDictionary(s => s.Id);
        double L, C;
        if (settingDictionary.TryGetValue(Constants.ColorimetricDefaultCmcLOid, out var setting))
        {
            if (double.TryParse(setting.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double value))
            {
                L = value;
            }
            else
            {
                throw new SettingParseException("Colorimetric default CMC L", setting.Value!);
            }
        }
        else
        {
            throw new NoColorimetricDefaultDefinedException("Colorimetric default CMC L");
        }

        if (settingDictionary.TryGetValue(Constants.ColorimetricDefaultCmcCOid, out var setting2))
        {
            if (double.TryParse(setting2.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double value))
            {
                C = value;
            }
            else
            {
                throw new SettingParseException("Colorimetric default CMC C", setting2.Value!);
            }
        }
        else
        {
            throw new NoColorimetricDefaultDefinedException("Colorimetric default CMC C");
        }

        return new DeltaECmcDefault(L, C);
    }

    #endregion

    #region Settings CRUD
    public async Task<IList<Setting>> GetAllSettings()
    {
        return await posSettingsRepository.GetAll();
    }

    public async Task<Setting?> GetSetting(string name)
    {
        return await posSettingsRepository.FindSettingByName(name);
    }

    /// <summary>
    /// Only updates an existing row: an unknown id returns null and creates nothing. The fetched
    /// entity is changed in place and then passed to Update, whose result is returned.
    /// </summary>
    public async Task<Setting?> UpdateSetting(Guid id, String value)
    {
        var existingSetting = await posSettingsRepository.FindById(id);
        if (existingSetting == null)
        {
            return null;
        }

        existingSetting.Value = value;

        return await posSettingsRepository.Update(existingSetting);
    }

    /// <summary>
    /// Seeds each initial setting whose id is not stored yet, then returns the saved seeds plus the
    /// existing rows, keeping only ids in the UI list. For example, with initial keys {A,B,C} and
    /// stored {A,X}, B and C are bulk-saved, the combined list is B,C,A,X, and the filter drops any
    /// that are not UI settings.
    /// </summary>
    public async Task<IList<Setting>> GetAllOrCreateSettings()
    {
        var existingSettings = await GetAllSettings();
        // Only keys absent from the stored ids count as missing, so a row that is already stored
        // is never seeded again.
        var missingSettings = Constants.InitialSettings.Keys.Except(existingSettings.Select(s => s.Id).Where(sn => Constants.InitialSettings.ContainsKey(sn))).ToList();

        return (await posSettingsRepository.BulkSave(missingSettings.Select(ms => Constants.InitialSettings[ms]).ToList()))
            .Concat(existingSettings)
            .Where(s => Constants.UiSettings.Contains(s.Id))
            .ToList();
    }
    #endregion

    /// <summary>
    /// Used by ClosedAssignmentCollectionDefined; a missing row and an empty value both give false.
    /// </summary>
    private async Task<bool> SettingHasValue(Guid settingOid)
    {
        var setting = await posSettingsRepository.FindById(settingOid);
        return !String.IsNullOrEmpty(setting?.Value);
    }

    private async Task<Double> GetDeltaE(string settingName, double defaultDeltaE)
    {
        var setting = await posSettingsRepository.FindSettingByName(settingName);
        // A missing row falls back to the default. An existing row whose value is null or
        // non-numeric makes Double.Parse throw, and it uses the invariant culture, so "1.5" is read
        // the same on any server locale.
        return setting == null ? defaultDeltaE : Double.Parse(setting.Value, CultureInfo.InvariantCulture);
    }

}
