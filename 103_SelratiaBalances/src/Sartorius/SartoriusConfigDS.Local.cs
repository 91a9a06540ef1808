using System.IO;
using Selratia.Domain.WinForms.Services;

namespace Selratia.Balances.Sartorius;

/// <summary>
/// Hand-kept members used by the configuration control and the balance reader: the one
/// configuration row is kept in a file in the machine's configuration folder, as the
/// spectrometer drivers keep theirs.
/// </summary>
public partial class SartoriusConfigDS
{
    private const string ConfigFileName = "SartoriusConfig.config";

    /// <summary>
    /// "---" is the configuration control's entry for no port.
    /// </summary>
    private const string NoComPort = "---";

    private static string ConfigFileFullFileName => Path.Combine(ColibriPaths.Instance.ConfigurationPath, ConfigFileName);

    /// <summary>
    /// The saved configuration; without a saved one, a single row with no port (the reader
    /// stays disabled until a port is chosen).
    /// </summary>
    public static SartoriusConfigDS GetLocalSartoriusConfigDS()
    {
        var configuration = new SartoriusConfigDS();
        if (File.Exists(ConfigFileFullFileName))
        {
            configuration.ReadXml(ConfigFileFullFileName);
        }

        if (configuration.Configuration.Count == 0)
        {
            configuration.Configuration.AddConfigurationRow((string)null);
        }

        return configuration;
    }

    public static void SaveConfig(SartoriusConfigDS configuration)
    {
        Directory.CreateDirectory(ColibriPaths.Instance.ConfigurationPath);
        configuration.WriteXml(ConfigFileFullFileName);
    }

    public partial class ConfigurationRow
    {
        /// <summary>
        /// The port as the configuration control lists it: a row without a port gives "---".
        /// </summary>
        public string ComPortVal => IsComPortNull() ? NoComPort : ComPort;
    }
}
