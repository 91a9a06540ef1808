/*
 * Names of device operations, kept as string constants so callers share one spelling instead of
 * repeating literals.
 */
namespace Selratia.Emeas.Abstractions.IotCommunication;

/// <summary>
/// Because these are const, their values are compiled into calling assemblies, so changing one
/// requires recompiling those callers.
/// </summary>
public static class CommunicationOperations
{
    public const string SetSessionId = "setSessionId";
    public const string SetupCommunication = "setupCommunication";
    public const string Measure = "measure";
    public const string Configure = "configure";
    public const string Calibrate = "calibrate";
    public const string SetMeasurementMetaData = "setMeasurementMetaData";
    public const string LoadMeasurementMetaData = "loadMeasurementMetaData";
}
