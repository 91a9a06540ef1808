/*
 * Handler signature for adding a gridster element, with plain EventArgs.
 */
using System;

namespace Selratia.Ui.Gridster.ViewModels
{
    public delegate void AddGridsterElementHandler(object sender, EventArgs e);
}
