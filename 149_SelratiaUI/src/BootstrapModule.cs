/*
 * Adds Bootstrap's stylesheet and scripts from the Selratia.Ui resources, queuing the Popper
 * script ahead of Bootstrap's own.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class BootstrapModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadFooterJsFile("Selratia.Ui", "js/PopperJs/popper.min.js");
        LoadCssFile("Selratia.Ui", "style/bootstrap/bootstrap.min.css");
        LoadFooterJsFile("Selratia.Ui", "js/bootstrap/bootstrap.min.js");
    }
}
