/*
 * Lists the plot's two change kinds; the delegate reuses the CIELab3D ContextChangeArg.
 */
using Selratia.Mosaic.CIELab3D;

namespace Selratia.Mosaic.StackPlot3D
{
    enum ContextChangeAction
    {
        ClearColor,
        PlotChange,
    }

    public delegate void ContextChangeHandler(object o, ContextChangeArg e);
}
