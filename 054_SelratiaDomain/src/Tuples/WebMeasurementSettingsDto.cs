/*
 * Mutable settings holder with a single protocol handler application name.
 */
namespace Selratia.Domain.Tuples
{
   public class WebMeasurementSettingsDto
    {
        public string ProtocolHandlerApplicationName { get; set; }
    }
}
