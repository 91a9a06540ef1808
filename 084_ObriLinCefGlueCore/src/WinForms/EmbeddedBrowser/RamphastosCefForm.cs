using System.Windows.Forms;

namespace ObriLin.CefGlue.WinForms.EmbeddedBrowser
{
    /// <summary>
    /// The top-level window of an ObriLin application that hosts its embedded browser. Other
    /// windows place themselves on the screen this form is on.
    /// </summary>
    public class RamphastosCefForm : Form
    {
    }
}
