namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

/// <summary>
/// This interface represents the auto trigger configuration of the host class.
/// It is used when the SCAN command is called.
/// </summary>
/// <version>
/// <version number="5.9.1" date="2012-08-07">Initial version</version>
/// </version>
public interface IAutoTriggerConfiguration
{
    #region Properties

    /// <summary>
    /// Gets a value asking if the errors that may occur while scanning need to be skipped like "No line found"
    /// </summary>
    /// <remarks>
    /// This feature was originally designed for the FX13 and FX15 in combination with Reverse Scan.
    /// Throw this integration is generic via base classes already located in
    /// Colibri Device Integration Framework, thus feature can be used by devices faster then before.
    /// </remarks>
    /// <value><c>true</c> if [automatic skip errors]; otherwise, <c>false</c>.</value>
    bool AutoSkipErrors { get; }

    #endregion
}
