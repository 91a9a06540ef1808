using NPlot;

namespace Selratia.NPlotPlus
{
    /// <summary>
    /// A chart item that the user can pick with the mouse on a SelectablePlotSurface2D: it lies at
    /// one world position, shows a tool tip and carries the object it stands for.
    /// </summary>
    public interface ISelectable
    {
        PointD WorldPosition { get; }

        bool Selected { get; set; }

        bool AllowSelection { get; set; }

        string ToolTipText { get; set; }

        object DataObject { get; set; }
    }
}
