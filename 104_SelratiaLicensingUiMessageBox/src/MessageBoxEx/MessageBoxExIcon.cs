namespace Selratia.Licensing.Ui.MessageBox.MessageBoxEx
{
    /// <summary>
    /// The icon a MessageBoxEx shows beside its text.
    /// </summary>
    public enum MessageBoxExIcon
    {
        None = 0,
        Question = 1
    }
}
