/*
 * RamphastosView subclass whose explicit empty constructor adds nothing beyond the base.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
public class FolderNavigationView : RamphastosView
{
    public FolderNavigationView()
    {
    }
}
