/*
 * Loads the minified Mousetrap keyboard-shortcut script through LoadJsFile, outside any AngularJS
 * module.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class MousetrapModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadJsFile("Colibri.Ui", "js/mousetrap/mousetrap.min.js");
    }
}
