namespace Selratia.SettingsServer.Client.CustomConfiguration
{
    /// <summary>
    /// Settings of one platform given in configuration; they win over the server's values.
    /// </summary>
    public class CustomSettingsConfig
    {
        public string PlatformId { get; set; } = "";

        public List<CustomSettingsConfigEntry> Entries { get; set; } = new();
    }
}
