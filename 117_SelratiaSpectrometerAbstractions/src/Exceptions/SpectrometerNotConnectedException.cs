namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;

/// <summary>
/// Exception occurring if the spectrometer is not connected.
/// </summary>
public class SpectrometerNotConnectedException : SpectrometerException
{
    /// <summary>
    /// Default constructor of <see cref="SpectrometerNotConnectedException"/>
    /// </summary>
    public SpectrometerNotConnectedException()
    {

    }

    /// <summary>
    /// Constructor of <see cref="SpectrometerNotConnectedException"/>
    /// </summary>
    /// <param name="message"></param>
    public SpectrometerNotConnectedException(string message)
        : base(message)
    {

    }
}
