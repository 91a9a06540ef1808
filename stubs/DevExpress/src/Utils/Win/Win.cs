// Stand-in written for this project for DevExpress (DevExpress.Utils.Win): the contract of a
// control that opens a popup window.
using System.Windows.Forms;

namespace DevExpress.Utils.Win;

/// <summary>A control with a popup window.</summary>
public interface IPopupControl
{
    Form PopupWindow { get; }
}
