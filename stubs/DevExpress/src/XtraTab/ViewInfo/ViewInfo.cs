// Stand-in written for this project for DevExpress (DevExpress.XtraTab.ViewInfo): what is at a
// point of a tab control.
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo;

/// <summary>The page whose tab is at a point, or null.</summary>
public class XtraTabHitInfo
{
    public XtraTabPage Page { get; set; }

    public Point HitPoint { get; set; }
}
