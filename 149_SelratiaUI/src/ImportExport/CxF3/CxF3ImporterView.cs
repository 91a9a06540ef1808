/*
 * Empty view registered for navigation under its own class name.
 */
using ObriLin.Core;
using Selratia.Domain.Interfaces.Code;

namespace Selratia.Ui.ImportExport.CxF3;

[RegisterNavigation(nameof(CxF3ImporterView))]
public class CxF3ImporterView : RamphastosView
{
}
