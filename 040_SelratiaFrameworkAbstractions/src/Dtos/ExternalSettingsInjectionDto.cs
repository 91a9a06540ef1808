/*
 * Carries six string settings that Newtonsoft.Json writes and reads under one-letter keys.
 * ToString returns that JSON text.
 */
using Newtonsoft.Json;

namespace Selratia.Framework.Abstractions.Dtos;

public class ExternalSettingsInjectionDto
{
    /// <summary>
    /// Chains to the main constructor with empty strings, so every property starts non-null before
    /// a deserializer fills it.
    /// </summary>
    public ExternalSettingsInjectionDto() : this("","","","","","")
    {
    }

    /// <summary>
    /// Arguments map in order to Version, Backend, Platform, ColibriMain, AccessToken and
    /// SessionId.
    /// </summary>
    public ExternalSettingsInjectionDto(string v, string b, string p, string c, string a, string s)
    {
        Version = v;
        Backend = b;
        Platform = p;
        ColibriMain = c;
        AccessToken = a;
        SessionId = s;
    }

    [JsonProperty(PropertyName = "v")] public string Version { get; set; }
    [JsonProperty(PropertyName = "b")] public string Backend { get; set; }
    [JsonProperty(PropertyName = "p")] public string Platform { get; set; }
    [JsonProperty(PropertyName = "c")] public string ColibriMain { get; set; }
    [JsonProperty(PropertyName = "a")] public string AccessToken { get; set; }
    [JsonProperty(PropertyName = "s")] public string SessionId { get; set; }

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
