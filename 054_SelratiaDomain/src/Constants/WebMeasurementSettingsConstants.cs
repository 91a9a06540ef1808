/*
 * Holds the name string for the web measurement protocol handler.
 */
namespace Selratia.Domain.Constants
{
    public static class WebMeasurementSettingsConstants
    {
        public const string MeasurementProtocolHandlerName = "WebMeasurementProtocolHandlerName";
    }
}
