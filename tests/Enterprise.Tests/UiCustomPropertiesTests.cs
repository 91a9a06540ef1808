/*
 * Opens the custom property types control on a shown form and clicks its add button, which blocks
 * while the property type editor runs; a WinForms timer ticking every 200 ms on the same thread
 * drives that editor meanwhile. Each tick first closes any message box and keeps its text, then
 * acts by step: step 0 fills a blank ID and a label and posts the OK click, and step 1 waits for
 * the message, records whether the editor stayed open and cancels it. Cancelling lets the add
 * click return so the asserts can run.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Ui.CustomProperties;
using Xunit;

namespace Enterprise.Tests
{
    [Collection("ServiceLocator")]
    public class UiCustomPropertiesTests
    {
        /// <summary>
        /// Reads a private instance field by name through reflection; a misspelt name makes
        /// GetField return null, so the call throws instead of returning a default.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        [Fact]
        public void PropertyTypeEditorOpenedByAddRefusesAnEmptyPropertyId()
        {
            string shownMessage = null;
            bool editorStillOpenAfterOk = false;
            int step = 0;
            SelratiaBalancesTests.UseDesktopBindings();

            using var host = new Form();
            var typesControl = new CustomPropertyTypesControl();
            host.Controls.Add(typesControl);
            host.Show();

            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().ToList();
                var editor = forms.OfType<PropertyTypeEditorForm>().FirstOrDefault();
                // Found by its type name and handled before the editor on every tick, so the
                // refusal's text is captured and the box closed before the editor is touched
                // again.
                var box = forms.FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (box != null)
                {
                    var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Falls back to the box's caption when the private text field is absent or is
                    // not a string.
                    shownMessage = text?.GetValue(box) as string ?? box.Text;
                    box.Close();
                    return;
                }
                if (editor == null) return;
                if (step == 0)
                {
                    // The ID stays empty; a label is given so only the ID rule can refuse it.
                    Field<TextEdit>(editor, "textEditId").Text = "  ";
                    Field<TextEdit>(editor, "textEditDefaultLabel").Text = "Batch";
                    step = 1;
                    // Clicked after this tick returns: the message box's own loop must see the timer again.
                    editor.BeginInvoke(new Action(() => Field<SimpleButton>(editor, "simpleButtonOk").PerformClick()));
                }
                else if (step == 1 && shownMessage != null)
                {
                    editorStillOpenAfterOk = editor.Visible && editor.DialogResult == DialogResult.None;
                    step = 2;
                    // Setting DialogResult closes a modally shown form, which ends the blocking
                    // add click below.
                    editor.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            try
            {
                // As the owner opens it: the control's "add property type" button.
                Field<SimpleButton>(typesControl, "simpleButtonAddPropertyType").PerformClick();
            }
            finally
            {
                // Stopped in finally so the timer stops even when the click throws.
                timer.Stop();
                host.Close();
            }

            Assert.Equal(2, step);
            Assert.True(editorStillOpenAfterOk);
            Assert.Contains("ID value cannot be empty", shownMessage);
        }
    }
}
