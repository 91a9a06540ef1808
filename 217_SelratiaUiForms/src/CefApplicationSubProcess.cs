/*
 * Empty subclass of CefApplication that adds no members or behavior to its base.
 */
using ObriLin.CefGlue.Core.EmbeddedBrowser;

namespace Selratia.Ui.Forms;

public class CefApplicationSubProcess : CefApplication
{
}
