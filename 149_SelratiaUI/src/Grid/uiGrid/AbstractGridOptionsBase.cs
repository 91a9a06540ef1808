/*
 * Holds the grid-wide settings shared by every typed grid options class: the column definition
 * list plus switches for menus, selection, filtering, scrolling, footers and editing. Each
 * property keeps its value in a private backing field and writes it through SetValue from the
 * notifying base class, and new options should follow the same pattern. Defaults come from the
 * field initializers. Fields without an initializer start at false, zero, null or, for the
 * scrollbar settings, ScrollConstants.Never. The enableScrollbars setter is the only place where
 * writing one property changes others.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Grid.uiGrid
{
    public abstract class AbstractGridOptionsBase : AdvancedNotifyingObject, IGridOptions
    {
        /// <summary>
        /// Assigns through the columnDefs setter rather than the field, so the first value takes
        /// the same SetValue path as later replacements.
        /// </summary>
        protected AbstractGridOptionsBase(ObservableCollection<ColumnDefiniton> columnDefinitions)
        {
            columnDefs = columnDefinitions;
        }

        private ObservableCollection<ColumnDefiniton> privateColumnDefinitions;
        /// <summary>
        /// Replacing the whole collection goes through this setter. Adding to or removing from the
        /// existing collection changes its contents without passing through the setter.
        /// </summary>
        public ObservableCollection<ColumnDefiniton> columnDefs
        {
            get
            {
                return privateColumnDefinitions;
            }
            set
            {
                SetValue(ref privateColumnDefinitions, value);
            }
        }

        private bool privateEnableGridMenu;
        [DefaultValue(false)]
        public bool enableGridMenu
        {
            get
            {
                return privateEnableGridMenu;
            }
            set
            {
                SetValue(ref privateEnableGridMenu, value);
            }
        }

        /// <summary>
        /// The true default is set by the field initializer. [DefaultValue(true)] only records it
        /// as metadata and assigns nothing, so changing one without the other makes them disagree.
        /// </summary>
        private bool privateGridMenuShowHideColumns = true;
        [DefaultValue(true)]
        public bool gridMenuShowHideColumns
        {
            get
            {
                return privateGridMenuShowHideColumns;
            }
            set
            {
                SetValue(ref privateGridMenuShowHideColumns, value);
            }
        }

        private bool privateEnableExpandable;
        [DefaultValue(false)]
        public bool enableExpandable
        {
            get
            {
                return privateEnableExpandable;
            }
            set
            {
                SetValue(ref privateEnableExpandable, value);
            }
        }

        private bool privateFlatEntityAccess;
        [DefaultValue(false)]
        public bool flatEntityAccess
        {
            get
            {
                return privateFlatEntityAccess;
            }
            set
            {
                SetValue(ref privateFlatEntityAccess, value);
            }
        }

        /// <summary>
        /// Starts at 20, matching its DefaultValue attribute. The setter accepts any int, including
        /// zero or negatives, with no check.
        /// </summary>
        private int privateVirtualizationThreshold = 20;
        [DefaultValue(20)]
        public int virtualizationThreshold
        {
            get
            {
                return privateVirtualizationThreshold;
            }
            set
            {
                SetValue(ref privateVirtualizationThreshold, value);
            }
        }

        /// <summary>
        /// Starts at 10. Like the other numeric options, it is not range-checked here.
        /// </summary>
        private int privateMinRowsToShow = 10;
        [DefaultValue(10)]
        public int minRowsToShow
        {
            get
            {
                return privateMinRowsToShow;
            }
            set
            {
                SetValue(ref privateMinRowsToShow, value);
            }
        }

        private bool privateFastWatch;
        [DefaultValue(false)]
        public bool fastWatch
        {
            get
            {
                return privateFastWatch;
            }
            set
            {
                SetValue(ref privateFastWatch, value);
            }
        }

        /// <summary>
        /// Starts at 4. The absorbency provider, for example, raises it to 30.
        /// </summary>
        private int privateExcessRows = 4;
        [DefaultValue(4)]
        public int excessRows
        {
            get
            {
                return privateExcessRows;
            }
            set
            {
                SetValue(ref privateExcessRows, value);
            }
        }

        private bool privateEnableRowSelection;
        [DefaultValue(false)]
        public bool enableRowSelection
        {
            get
            {
                return privateEnableRowSelection;
            }
            set
            {
                SetValue(ref privateEnableRowSelection, value);
            }
        }

        private bool privateNoUnselect;
        [DefaultValue(false)]
        public bool noUnselect
        {
            get
            {
                return privateNoUnselect;
            }
            set
            {
                SetValue(ref privateNoUnselect, value);
            }
        }

        /// <summary>
        /// multiSelect, enableRowHeaderSelection and enableColumnResizing all start true. A
        /// provider must set them to false explicitly to turn them off, as the absorbency provider
        /// does for row header selection.
        /// </summary>
        private bool privateMultiSelect = true;
        [DefaultValue(true)]
        public bool multiSelect
        {
            get
            {
                return privateMultiSelect;
            }
            set
            {
                SetValue(ref privateMultiSelect, value);
            }
        }

        private bool privateEnableRowHeaderSelection = true;
        [DefaultValue(true)]
        public bool enableRowHeaderSelection
        {
            get
            {
                return privateEnableRowHeaderSelection;
            }
            set
            {
                SetValue(ref privateEnableRowHeaderSelection, value);
            }
        }

        private bool privateEnableColumnResizing = true;
        [DefaultValue(true)]
        public bool enableColumnResizing
        {
            get
            {
                return privateEnableColumnResizing;
            }
            set
            {
                SetValue(ref privateEnableColumnResizing, value);
            }
        }

        /// <summary>
        /// Has no DefaultValue attribute and no initializer, so it stays null until a provider
        /// supplies a template path.
        /// </summary>
        private string privateRowTemplate;
        public string rowTemplate
        {
            get
            {
                return privateRowTemplate;
            }
            set
            {
                SetValue(ref privateRowTemplate, value);
            }
        }

        /// <summary>
        /// None of the options from here down carry a DefaultValue attribute. The bools start false
        /// except enableColumnMenus, which starts true.
        /// </summary>
        private bool privateEnableFiltering;
        public bool enableFiltering
        {
            get
            {
                return privateEnableFiltering;
            }
            set
            {
                SetValue(ref privateEnableFiltering, value);
            }
        }

        private bool privateModifierKeysToMultiSelect;
        public bool modifierKeysToMultiSelect
        {
            get
            {
                return privateModifierKeysToMultiSelect;
            }
            set
            {
                SetValue(ref privateModifierKeysToMultiSelect, value);
            }
        }

        private bool privateEnableSelectAll;
        public bool enableSelectAll
        {
            get
            {
                return privateEnableSelectAll;
            }
            set
            {
                SetValue(ref privateEnableSelectAll, value);
            }
        }

        /// <summary>
        /// Never is the first member, so it is the value each ScrollConstants field holds until one
        /// is assigned.
        /// </summary>
        public enum ScrollConstants
        {
            Never,
            Always,
            WhenNeeded
        }

        private ScrollConstants privateEnableScrollbars;
        /// <summary>
        /// Order matters. To get different horizontal and vertical settings, set this first and the
        /// single-axis properties afterwards, because a later write here overwrites both. Reading
        /// this back does not reflect single-axis changes made after it.
        /// </summary>
        public ScrollConstants enableScrollbars
        {
            get
            {
                return privateEnableScrollbars;
            }
            set
            {
                SetValue(ref privateEnableScrollbars, value);
                // Also set both horiz+vert to avoid subtle bugs that confuse users
                enableHorizontalScrollbar = value;
                enableVerticalScrollbar = value;
            }
        }

        // Scrollbar settings for horizontal
        private ScrollConstants privateEnableHorizontalScrollbar;
        /// <summary>
        /// Can be set on its own, in which case it differs from enableScrollbars, which is not
        /// updated to match.
        /// </summary>
        public ScrollConstants enableHorizontalScrollbar
        {
            get
            {
                return privateEnableHorizontalScrollbar;
            }
            set
            {
                SetValue(ref privateEnableHorizontalScrollbar, value);
            }
        }

        // Scrollbar settings for vertical
        private ScrollConstants privateEnableVerticalScrollbar;
        public ScrollConstants enableVerticalScrollbar
        {
            get
            {
                return privateEnableVerticalScrollbar;
            }
            set
            {
                SetValue(ref privateEnableVerticalScrollbar, value);
            }
        }

        /// <summary>
        /// Starts true even though it has no DefaultValue attribute, unlike the earlier options
        /// that start true.
        /// </summary>
        private bool privateEnableColumnMenus = true;
        public bool enableColumnMenus
        {
            get
            {
                return privateEnableColumnMenus;
            }
            set
            {
                SetValue(ref privateEnableColumnMenus, value);
            }
        }

        private bool privateShowGridFooter;
        /// <summary>
        /// Show the grid footer - the grid footer houses (by default) the Total rows, and if configured also houses the filter summary and
        /// the grid selection summary.  Defaults to false.
        /// </summary>
        public bool showGridFooter
        {
            get
            {
                return privateShowGridFooter;
            }
            set
            {
                SetValue(ref privateShowGridFooter, value);
            }
        }

        private bool privateShowColumnFooter;
        /// <summary>
        /// Show the column footer - the column footer normally houses aggregate values.
        /// </summary>
        public bool showColumnFooter
        {
            get
            {
                return privateShowColumnFooter;
            }
            set
            {
                SetValue(ref privateShowColumnFooter, value);
            }
        }


        /// <summary>
        /// This is the grid-wide switch; ColumnDefiniton has a property of the same name that
        /// applies to a single column.
        /// </summary>
        private bool privateEnableCellEditOnFocus;
        public bool enableCellEditOnFocus
        {
            get
            {
                return privateEnableCellEditOnFocus;
            }
            set
            {
                SetValue(ref privateEnableCellEditOnFocus, value);
            }
        }

        private bool privateEnableColumnMoving;
        public bool enableColumnMoving
        {
            get
            {
                return privateEnableColumnMoving;
            }
            set
            {
                SetValue(ref privateEnableColumnMoving, value);
            }
        }

        private bool privateHighlightFirstRow;
        /// <summary>
        /// Highlights the first row in the grid.
        /// </summary>
        public bool highlightFirstRow
        {
            get
            {
                return privateHighlightFirstRow;
            }
            set
            {
                SetValue(ref privateHighlightFirstRow, value);
            }
        }
    }
}
