/*
 * Holds mutable URL and cookie fields. The constant is the affinity cookie's name.
 */
namespace Selratia.Domain.Tuples
{
	public class HealthCheckParameters
	{
		public const string AzureSessionAffinityCookieName = "ARRAffinity";
		public string? AzureSessionAffinityCookie;
		public string? PlatformUrl;
		public string? RequestUrl;
	}
}
