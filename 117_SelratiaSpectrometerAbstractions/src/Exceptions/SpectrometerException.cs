using System;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;

/// <summary>
/// Base class for all spectrometer related exceptions
/// </summary>
public abstract class SpectrometerException : ApplicationException
{
    /// <summary>
    /// Default constructor of <see cref="SpectrometerException"/>
    /// </summary>
    protected SpectrometerException()
    {
    }

    /// <summary>
    /// Constructor of <see cref="SpectrometerException"/>
    /// </summary>
    /// <param name="message"></param>
    protected SpectrometerException(string message)
        : base(message)
    {

    }
}
