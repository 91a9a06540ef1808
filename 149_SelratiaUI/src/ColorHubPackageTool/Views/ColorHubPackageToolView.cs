/*
 * View class that ColorHubPackageToolModule maps to ColorHubPackageToolViewModel; it adds no
 * members.
 */
using ObriLin.Core;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ColorHubPackageTool.Views;

using ObriLin.Core.Serialization;

class ColorHubPackageToolView : RamphastosView
{
}
