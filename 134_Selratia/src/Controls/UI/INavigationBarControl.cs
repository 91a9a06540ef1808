using System.Collections.Generic;
using System.Windows.Forms;

namespace Selratia.Controls.UI
{
    /// <summary>
    /// A page that a NavigationBarManager shows for one of its bar buttons.
    /// </summary>
    public interface INavigationBarControl
    {
        /// <summary>The page itself, which the manager shows, hides and docks.</summary>
        UserControl UserControl { get; }

        /// <summary>The page's controls whose visibility the shown job governs; null when none.</summary>
        IList<Control> VisibilityControlledControls { get; }

        /// <summary>Shows or hides the page's controls as the shown job asks.</summary>
        void UpdateVisibility();
    }

    /// <summary>
    /// Asked by a NavigationBarManager before it switches pages; returning false keeps the
    /// present page.
    /// </summary>
    public interface INavigationBarListener
    {
        bool Navigate(UserControl from, UserControl to);
    }

    /// <summary>A page or control that can be switched to read only.</summary>
    public interface IReadOnly
    {
        bool ReadOnly { get; set; }
    }

    /// <summary>Content of a FoldablePanel that can be shown maximized; the panel then offers its maximize box.</summary>
    public interface ISupportsMaximize
    {
    }
}
