using System.Windows.Forms;

namespace MireRix
{
    /// <summary>
    /// Editor for one measurement condition on the settings panel's data tab. It holds the
    /// environment it was given until the panel takes it back for upload.
    /// </summary>
    public class CondControl : UserControl
    {
        public Cm2X00Environment Environment { get; set; }
    }
}
