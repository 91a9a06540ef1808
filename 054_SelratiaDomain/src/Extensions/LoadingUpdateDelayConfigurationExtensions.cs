/*
 * Reads a loading update delay for a given key, passing the LoadingUpdateDelay_Default setting as
 * the fallback argument. That setting is itself read with 0 as its fallback.
 * OpenColorQualityWizardKey is one key a caller can pass.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Extensions;

public static class LoadingUpdateDelayConfigurationExtensions
{
    public static readonly string OpenColorQualityWizardKey = "LoadingUpdateDelay_OpenColorQualityWizard";
    public static readonly string LoadingUpdateDelayDefaultKey  = "LoadingUpdateDelay_Default";
    
    private static readonly int LoadingUpdateDelayDefault = 0;
    
    public static int GetLoadingUpdateDelay(this IConfigurationManager @this, string key)
    {
        var loadingUpdateDelayDefault = @this.GetSettingAsInt(LoadingUpdateDelayDefaultKey, LoadingUpdateDelayDefault);
        return @this.GetSettingAsInt(key, loadingUpdateDelayDefault);
    }
}
