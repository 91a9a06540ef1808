namespace Selratia.Licensing.Ui.MessageBox.MessageBoxEx
{
    /// <summary>
    /// The answer of a MessageBoxEx: the button pressed, whether "don't ask again" was ticked, and
    /// the new name of a rename question. Equality looks at the button only.
    /// </summary>
    public class MessageBoxExResult
    {
        public MessageBoxExResult(ButtonEnum button)
        {
            Button = button;
        }

        public static readonly MessageBoxExResult Ok = new MessageBoxExResult(ButtonEnum.Ok);
        public static readonly MessageBoxExResult Cancel = new MessageBoxExResult(ButtonEnum.Cancel);
        public static readonly MessageBoxExResult Yes = new MessageBoxExResult(ButtonEnum.Yes);
        public static readonly MessageBoxExResult No = new MessageBoxExResult(ButtonEnum.No);
        public static readonly MessageBoxExResult Userdef1 = new MessageBoxExResult(ButtonEnum.Userdef1);

        public ButtonEnum Button { get; set; }

        public bool SaveAnswer { get; set; }

        public string Renamed { get; set; }

        public override bool Equals(object obj)
        {
            return obj is MessageBoxExResult other && other.Button == Button;
        }

        public override int GetHashCode()
        {
            return Button.GetHashCode();
        }

        /// <summary>One bit per button.</summary>
        public enum ButtonEnum
        {
            None = 0,
            Ok = 1 << 0,
            Cancel = 1 << 1,
            Yes = 1 << 2,
            No = 1 << 3,
            Userdef1 = 1 << 7
        }
    }
}
