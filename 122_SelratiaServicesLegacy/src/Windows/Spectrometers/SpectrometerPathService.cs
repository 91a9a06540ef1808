/*
 * Gives spectrometer code its folders: configuration files under the application configuration
 * path and drivers beside the running executable.
 */
using System.Windows.Forms;
using Selratia.Domain.WinForms.Services;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

namespace Selratia.Services.Legacy.Windows.Spectrometers
{
	public class SpectrometerPathService : ISpectrometerPathService
	{
		public string GetConfigFileFullFileName(string instrumentId)
		{
			// For instrument "X1" this returns "<ConfigurationPath>\X1.config".
			return Path.Combine( GetConfigurationPath(), instrumentId + ".config");
		}

		public string GetConfigurationPath()
		{
			return ColibriPaths.Instance.ConfigurationPath;
		}

		public string GetDriverPath()
		{
			return Application.StartupPath;
		}
	}
}
