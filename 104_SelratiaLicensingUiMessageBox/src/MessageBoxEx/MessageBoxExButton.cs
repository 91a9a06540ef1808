namespace Selratia.Licensing.Ui.MessageBox.MessageBoxEx
{
    /// <summary>
    /// A button of a MessageBoxEx: its caption and the result it answers with.
    /// </summary>
    public class MessageBoxExButton
    {
        public MessageBoxExButton(string text, MessageBoxExResult value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; }

        public MessageBoxExResult Value { get; }
    }
}
