// Stand-in written for this project for DevExpress: namespaces the files import although they use
// none of their types here. Each holds one internal marker so that the import resolves.

namespace DevExpress.Data.Utils
{
    /// <summary>
    /// Each of these namespaces holds only an empty internal marker class here, unlike the library,
    /// where the same namespaces hold its public types; code that imports them can reach no type
    /// through them.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace DevExpress.Mvvm.Native
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Utils.Extensions
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Utils.Frames
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Utils.Gesture
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Utils.VisualEffects
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraBars.Docking.Customization
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraBars.Docking2010.Views.Widget
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraBars.Ribbon
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraCharts.Native
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraEditors.ColorScheme
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraEditors.Commands
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraEditors.ConditionalFormattingDialogLayoutCore
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraEditors.Extensions
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraEditors.Filtering.Templates
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Editors
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Grid.Selection
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Repository
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Tab
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Views.Layout.Events
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Views.Layout.ViewInfo
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Views.WinExplorer
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraReports.Serialization
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraSplashScreen
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraWaitForm
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraTreeList.Nodes
{
    internal static class NamespaceMarker { }
}
