namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;

/// <summary>
/// Event handler related to monitor a measure status.
/// </summary>
/// <param name="sender"></param>
/// <param name="eventArgs"></param>
public delegate void MeasureStatusEventHandler(
    object sender,
    MeasureStatusEventArgs eventArgs);
