namespace Selratia.SettingsServer.Client.CustomConfiguration
{
    /// <summary>
    /// One setting value of a CustomSettingsConfig.
    /// </summary>
    public class CustomSettingsConfigEntry
    {
        public string SettingsId { get; set; } = "";

        public string? Value { get; set; }
    }
}
