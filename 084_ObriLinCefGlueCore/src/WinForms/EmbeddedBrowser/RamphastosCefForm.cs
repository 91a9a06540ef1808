using System;
using System.Windows.Forms;
using ObriLin.Core;

namespace ObriLin.CefGlue.WinForms.EmbeddedBrowser
{
    /// <summary>
    /// The top-level window of an ObriLin application that hosts its embedded browser. Other
    /// windows place themselves on the screen this form is on.
    /// </summary>
    public class RamphastosCefForm : Form
    {
        /// <summary>
        /// Hosts the window model: its title becomes the caption and its Close request closes the
        /// form (on the form's thread). Named "RamphastosCefForm" so callers can find the window among the open forms.
        /// </summary>
        public RamphastosCefForm(RamphastosWindowModel windowModel)
        {
            WindowModel = windowModel;
            Name = nameof(RamphastosCefForm);
            Text = windowModel.WindowTitle;
            windowModel.WindowModelCloseCalled += OnWindowModelCloseCalled;
        }

        /// <summary>
        /// The window model may ask from any thread (its commands run on the thread pool); the
        /// form is closed on its own thread.
        /// </summary>
        private void OnWindowModelCloseCalled()
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(Close));
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// The window model whose view this form shows.
        /// </summary>
        public RamphastosWindowModel WindowModel { get; }
    }
}
