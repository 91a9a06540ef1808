/*
 * Pairs toolbar check buttons with page controls so that one page is shown at a time and its
 * button is down. Add registers a pair and, if the page implements INavigationBarListener,
 * subscribes it. Activate first asks every listener, and any listener can veto the switch.
 * HandleKeyEvent maps Alt with Right, Left, Home or End to the matching activatable button,
 * following the order in which buttons were added.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Controls.UI
{
    public class NavigationBarManager
    {
        /// <summary>
        /// The order of Add calls is the navigation order for the keyboard.
        /// </summary>
        private readonly List<NavigationBarButton> buttons = new List<NavigationBarButton>();

        private readonly List<INavigationBarListener> listeners = new List<INavigationBarListener>();

        /// <summary>
        /// Null until the first Activate that matches a button.
        /// </summary>
        private NavigationBarButton activeButton;

        public BarButtonItem ActiveButton
        {
            get
            {
                if (this.activeButton == null)
                {
                    return null;
                }
                return this.activeButton.button;
            }
        }

        public IList<NavigationBarButton> NavigationBarButtons => this.buttons;

        /// <summary>
        /// Builds a new list on each call, so changes to the result do not affect the manager.
        /// </summary>
        public IList<BarButtonItem> AllButtons
        {
            get
            {
                List<BarButtonItem> allButtons = new List<BarButtonItem>();
                foreach (NavigationBarButton button in this.buttons)
                {
                    allButtons.Add(button.button);
                }
                return allButtons;
            }
        }

        public INavigationBarControl ActiveNavigationBarControl
        {
            get
            {
                if (this.activeButton == null)
                {
                    return null;
                }
                return this.activeButton.navigationBarControl;
            }
        }

        /// <summary>
        /// False when no button is active.
        /// </summary>
        public bool ActiveControlAlwaysVisible
        {
            get
            {
                if (this.activeButton == null)
                {
                    return false;
                }
                return this.activeButton.IsAlwaysVisible();
            }
        }

        public IList<INavigationBarControl> AllNavigationBarControls
        {
            get
            {
                List<INavigationBarControl> allControls = new List<INavigationBarControl>();
                foreach (NavigationBarButton button in this.buttons)
                {
                    allControls.Add(button.navigationBarControl);
                }
                return allControls;
            }
        }

        public void AddListener(INavigationBarListener listener) => this.listeners.Add(listener);

        [SuppressMessage("RedundantJump", "MA0044:Remove redundant jump.")]
        public void HandleKeyEvent(KeyEventArgs keyEventArgs)
        {
            // Keys without Alt are left untouched and not marked handled.
            if (keyEventArgs.Alt)
            {
                Keys key = (Keys)keyEventArgs.KeyValue;
                switch (key)
                {
                    // Moves to the first activatable button after the active one. Example: A is
                    // active, B is disabled and C is enabled, so C is chosen. If nothing follows
                    // the active button, no switch happens, but the key is still marked handled.
                    case Keys.Right:
                        bool found = false;
                        foreach (NavigationBarButton button in this.buttons)
                        {
                            if (found && button.IsActivatable())
                            {
                                this.Activate(button.navigationBarControl.UserControl);
                                break;
                            }
                            if (button.IsActive())
                                found = true;
                        }
                        keyEventArgs.Handled = true;
                        break;
                    // Remembers the last activatable button seen before reaching the active one.
                    // Example: A, a hidden B, and an active C leads to A.
                    case Keys.Left:
                        NavigationBarButton last = null;
                        foreach (NavigationBarButton button in this.buttons)
                        {
                            if (button.IsActive() && last != null)
                            {
                                this.Activate(last.navigationBarControl.UserControl);
                                break;
                            }
                            if (button.IsActivatable())
                                last = button;
                        }
                        keyEventArgs.Handled = true;
                        break;
                    // Activates the first activatable button even when it is already active, so
                    // the listeners are asked again.
                    case Keys.Home:
                        foreach( NavigationBarButton button in this.buttons)
                        {
                            if (button.IsActivatable())
                            {
                                this.Activate(button.navigationBarControl.UserControl);
                                break;
                            }
                        }
                        keyEventArgs.Handled = true;
                        break;
                    case Keys.End:
                        NavigationBarButton lastButton = null;
                        foreach (NavigationBarButton button in this.buttons)
                        {
                            if (button.IsActivatable())
                                lastButton = button;
                        }

                        if (lastButton != null)
                            this.Activate(lastButton.navigationBarControl.UserControl);

                        keyEventArgs.Handled = true;
                        break;
                    case Keys.Up:
                        break;
                }
            }
        }

        /// <summary>
        /// Listener subscription happens here only for pages that implement INavigationBarListener.
        /// </summary>
        public void Add(BarButtonItem button, INavigationBarControl userControl, bool alwaysVisible)
        {
            this.buttons.Add(new NavigationBarButton(button, userControl, alwaysVisible));

            if (userControl is INavigationBarListener)
                this.AddListener(userControl as INavigationBarListener);
        }

        /// <summary>
        /// Pages are matched by reference. The first listener that returns false stops the switch,
        /// and later listeners are not asked. If no page matches, every page is hidden and every
        /// button raised, while activeButton keeps its old value.
        /// </summary>
        public void Activate(System.Windows.Forms.UserControl userControl)
        {
            UserControl fromUserControl = null;
            if (this.activeButton != null)
                fromUserControl = this.activeButton.navigationBarControl.UserControl;

            foreach (INavigationBarListener listener in this.listeners)
            {
                if (!listener.Navigate(fromUserControl, userControl))
                    return;
            }

            foreach (NavigationBarButton button in this.buttons)
            {
                if (button.navigationBarControl.UserControl == userControl)
                {
                    this.activeButton = button;
                    button.button.Down = true;
                    button.navigationBarControl.UserControl.Visible = true;
                    button.navigationBarControl.UserControl.Dock = DockStyle.Fill;
                }
                else
                {
                    button.button.Down = false;
                    button.navigationBarControl.UserControl.Visible = false;
                }
            }
        }

        /// <summary>
        /// Sets only position, size and docking; the pages are not added to the container here.
        /// </summary>
        public void InitControls(PanelControl container)
        {
            foreach (NavigationBarButton navigationBarButton in this.buttons)
            {
                navigationBarButton.navigationBarControl.UserControl.Location = new Point(0, 0);
                navigationBarButton.navigationBarControl.UserControl.Size = container.Size;
                navigationBarButton.navigationBarControl.UserControl.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Write-only. Disabling the buttons also makes IsActive and IsActivatable false, so
        /// keyboard navigation then does nothing.
        /// </summary>
        public bool Enabled
        {
            set
            {
                foreach (NavigationBarButton button in this.buttons)
                {
                    button.button.Enabled = value;
                }
            }
        }

        public void UpdateVisibility()
        {
            foreach (NavigationBarButton button in this.buttons)
            {
                button.navigationBarControl.UpdateVisibility();
            }
        }
    }

    /// <summary>
    /// Holds one button-and-page pair along with the flag reported by ActiveControlAlwaysVisible.
    /// </summary>
    public class NavigationBarButton
    {
        public BarButtonItem button;

        public INavigationBarControl navigationBarControl;

        public bool alwaysVisible;

        public NavigationBarButton(BarButtonItem button, INavigationBarControl navigationBarControl, bool alwaysVisible)
        {
            this.button = button;
            // Check style lets the Down property show which page is current.
            button.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.navigationBarControl = navigationBarControl;
            this.alwaysVisible = alwaysVisible;
        }

        /// <summary>
        /// A button counts as active only if it is down, enabled and visible; a down button that is
        /// disabled blocks Alt+Right and Alt+Left.
        /// </summary>
        public bool IsActive() => this.button.Enabled && this.button.Down && this.button.Visibility == BarItemVisibility.Always;

        /// <summary>
        /// The same conditions as IsActive, except that Down is not required.
        /// </summary>
        public bool IsActivatable() => this.button.Enabled && this.button.Visibility == BarItemVisibility.Always;

        public bool IsAlwaysVisible() => this.alwaysVisible;
    }
}
