/*
 * Configure adds nothing, so EditableMenuModule and TabMenuModule gain no files by importing this
 * module.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class ScrollingTabStyleModule : RamphastosModule
{
    protected override void Configure()
    {
    }
}
