namespace Selratia.DataBrowser.DataBrowserCommands
{
    /// <summary>
    /// Reports the progress of a data browser command (CommandBase.OnProgressChanged).
    /// </summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
