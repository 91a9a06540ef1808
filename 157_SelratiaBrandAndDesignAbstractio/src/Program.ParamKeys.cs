/*
 * Command-line option names held as constants, each with its leading double dash, so every user
 * shares one spelling.
 */
namespace Selratia.BrandAndDesign.Abstractions;

public static class ParamKeys
{
	/// <summary>
	/// Other switches follow the same lowercase, dash-joined form.
	/// </summary>
	public const string AutomaticPortSelectionParam = "--automatic-port-selection";
	public const string SettingServiceUrl = "--setting-service-url";
	public const string DisableAuthentication = "--disable-authentication";
	public const string Port = "--port";
	public const string LogLevel = "--log-level";
}
