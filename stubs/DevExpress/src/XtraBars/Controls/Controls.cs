// Stand-in written for this project for DevExpress (DevExpress.XtraBars.Controls): the control that
// shows a bar.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Controls;

/// <summary>The ToolStrip that shows a bar's links.</summary>
public class CustomBarControl : ToolStrip
{
    public CustomBarControl(Bar bar)
    {
        Bar = bar;
        GripStyle = ToolStripGripStyle.Hidden;
        Text = bar.Text;
    }

    public Bar Bar { get; }
}
