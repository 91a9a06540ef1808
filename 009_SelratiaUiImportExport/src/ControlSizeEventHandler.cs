namespace Selratia.Ui.ImportExport;

/// <summary>
///     Represents a method that will handle the event that is fired when the size of an object has changed.
/// </summary>
public delegate void ControlSizeEventHandler(object sender, ControlSizeEventArgs e);
