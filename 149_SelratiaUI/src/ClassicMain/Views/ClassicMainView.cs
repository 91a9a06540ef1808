/*
 * View class that ClassicMainModule maps to ClassicMainViewModel; it adds no members.
 */
using ObriLin.Core;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ClassicMain.Views;

using ObriLin.Core.Serialization;

public class ClassicMainView : RamphastosView
{
}
