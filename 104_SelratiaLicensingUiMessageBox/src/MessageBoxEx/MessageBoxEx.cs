using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Licensing.Localization;

namespace Selratia.Licensing.Ui.MessageBox.MessageBoxEx
{
    /// <summary>
    /// A message box with buttons of the caller's choice, an optional "don't ask again" check box
    /// and an optional text box for a new name. Show opens it modally and returns the result of the
    /// button pressed (Cancel when the box is closed otherwise). A returned result is a new object,
    /// so setting SaveAnswer or Renamed on it changes no shared instance.
    /// </summary>
    public class MessageBoxEx
    {
        private readonly List<MessageBoxExButton> buttons = new List<MessageBoxExButton>();
        private TextEdit renameTextEdit;

        public string Caption { get; set; }

        public string Text { get; set; }

        public MessageBoxExIcon Icon { get; set; }

        /// <summary>Text of the check box shown when AllowSaveResponse is set.</summary>
        public string SaveResponseText { get; set; }

        public bool AllowSaveResponse { get; set; }

        /// <summary>Whether the check box was ticked when the box closed.</summary>
        public bool SaveResponse { get; private set; }

        /// <summary>The name in the rename text box when the box closed.</summary>
        public string Renamed { get; private set; }

        public void AddButton(MessageBoxExButton button)
        {
            buttons.Add(button);
        }

        /// <summary>Adds the standard buttons of the given set (OK, or Yes and No).</summary>
        public void AddButtons(MessageBoxButtons messageBoxButtons)
        {
            switch(messageBoxButtons)
            {
                case MessageBoxButtons.OK:
                    buttons.Add(new MessageBoxExButton(Literals.OK, MessageBoxExResult.Ok));
                    break;
                case MessageBoxButtons.YesNo:
                    buttons.Add(new MessageBoxExButton(Literals.YES, MessageBoxExResult.Yes));
                    buttons.Add(new MessageBoxExButton(Literals.NO, MessageBoxExResult.No));
                    break;
            }
        }

        /// <summary>Shows the given text box, prefilled with the current name, above the buttons.</summary>
        public void AddRenameTextEdit(TextEdit textEdit)
        {
            renameTextEdit = textEdit;
        }

        public MessageBoxExResult Show()
        {
            using(var form = new MessageBoxExForm(Caption, Text, Icon, buttons, AllowSaveResponse ? SaveResponseText : null, renameTextEdit))
            {
                form.ShowDialog();
                SaveResponse = form.SaveResponse;
                Renamed = renameTextEdit?.Text;
                return new MessageBoxExResult((form.Result ?? MessageBoxExResult.Cancel).Button);
            }
        }
    }
}
