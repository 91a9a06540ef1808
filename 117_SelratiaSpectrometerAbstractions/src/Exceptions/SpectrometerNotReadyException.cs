namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;

/// <summary>
/// Exception occurring if a spectrometer was used, although it was not ready
/// (for example on instantiation or for measurements).
/// </summary>
public class SpectrometerNotReadyException : SpectrometerException
{
    /// <summary>
    /// Constructor of <see cref="SpectrometerNotReadyException"/>
    /// </summary>
    /// <param name="message"></param>
    public SpectrometerNotReadyException(string message)
        : base(message)
    {
    }
}
