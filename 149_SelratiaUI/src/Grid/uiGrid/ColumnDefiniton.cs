/*
 * Describes one grid column: its name and header text, sizing, templates, sorting, filtering,
 * editing, aggregation, pinning and tooltips. Most properties are plain backing-field pairs
 * written through SetValue, but a few getters substitute defaults or derive values. minWidth and
 * width fall back to a default when unset, field mirrors name, and type reads from DataType. The
 * DataType setter also fills cellClass, headerCellClass and, for dates, cellFilter. Because
 * cellClass and headerCellClass have private setters, DataType is the only way to change them from
 * outside.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;
using Newtonsoft.Json;
using ObriLin.Core.Sync;
using System.Collections.Generic;
using System;

namespace Selratia.Ui.Grid.uiGrid
{
    [IgnoreChangesOnMissingProperties]
    public class ColumnDefiniton : NotifyingObject
    {
        /// <summary>
        /// The value is stored exactly as given; the getter is what replaces zero or negative
        /// values with 10.
        /// </summary>
        private int privateMinWidth;

        public int minWidth
        {
            get
            {
                // For example, after minWidth = 0 or minWidth = -5 the getter returns 10, and
                // after minWidth = 80 it returns 80. The backing field keeps the raw value in
                // every case.
                if (privateMinWidth > 0)
                {
                    return privateMinWidth;
                }
                else
                {
                    return 10;
                }
            }
            set
            {
                SetValue(ref privateMinWidth, value);
            }
        }

        // * = proportion ; % = percentage 50% ; 20 = fixed column of 20 px
        private string privateWidth;

        public string width
        {
            get
            {
                // Null and empty both fall back to "*", so an unset width reads as a proportional
                // column. Whitespace such as " " is not empty and is returned as is.
                if (!string.IsNullOrEmpty(privateWidth))
                {
                    return privateWidth;
                }
                else
                {
                    return "*";
                }
            }
            set
            {
                SetValue(ref privateWidth, value);
            }
        }

        private string privateName;
        public string name
        {
            get { return privateName; }
            set
            {
                SetValue(ref privateName, value);
            }
        }

        /// <summary>
        /// Read-only alias of name with no storage of its own, so renaming a column changes its
        /// field as well.
        /// </summary>
        public string field
        {
            get { return name; }
        }

        private string privateDisplayName;
        public string displayName
        {
            get { return privateDisplayName; }
            set
            {
                SetValue(ref privateDisplayName, value);
            }
        }

        /// <summary>
        /// Sorting is on by default; a column must set enableSorting = false to opt out.
        /// </summary>
        private bool privateEnableSorting = true;
        public bool enableSorting
        {
            get
            {
                return privateEnableSorting;
            }
            set
            {
                SetValue(ref privateEnableSorting, value);
            }
        }

        // Customized Column Cell Content for use in the Grid.
        private string privateCellTemplate;
        public string cellTemplate
        {
            get
            {
                return privateCellTemplate;
            }
            set
            {
                SetValue(ref privateCellTemplate, value);
            }
        }  // the name of a local template

        // Customized Column Header  Content for gridOptions.columnDefs[*].cellTemplate  (above)

        private string privateHeaderCellTemplate;
        public string headerCellTemplate
        {
            get
            {
                return privateHeaderCellTemplate;
            }
            set
            {
                SetValue(ref privateHeaderCellTemplate, value);
            }
        }

        /// <summary>
        /// No template is set by default, and editing stays off anyway until enableCellEdit is set,
        /// since it starts false.
        /// </summary>
        private string privateEditableCellTemplate;
        public string editableCellTemplate
        {
            get
            {
                return privateEditableCellTemplate;
            }
            set
            {
                SetValue(ref privateEditableCellTemplate, value);
            }
        }  // the name of a local template

        private bool privateEnableColumnMenu = true;
        public bool enableColumnMenu
        {
            get
            {
                return privateEnableColumnMenu;
            }
            set
            {
                SetValue(ref privateEnableColumnMenu, value);
            }
        }  // prevents the option to get the column menu

        /// <summary>
        /// Null means no maximum width is set. Unlike minWidth, there is no fallback value.
        /// </summary>
        private int? privateMaxWidth;
        public int? maxWidth
        {
            get
            {
                return privateMaxWidth;
            }
            set
            {
                SetValue(ref privateMaxWidth, value);
            }
        }

        /// <summary>
        /// Columns start visible, and enableHiding below also starts true, so a column can be
        /// hidden unless a provider turns that off.
        /// </summary>
        private bool privateVisible = true;
        public bool visible
        {
            get
            {
                return privateVisible;
            }
            set
            {
                SetValue(ref privateVisible, value);
            }
        }

        private bool privateEnableHiding = true;
        public bool enableHiding
        {
            get
            {
                return privateEnableHiding;
            }
            set
            {
                SetValue(ref privateEnableHiding, value);
            }
        }

        // Customized Column Cell Filter
        private string privateCellFilter;
        public string cellFilter
        {
            get
            {
                return privateCellFilter;
            }
            set
            {
                SetValue(ref privateCellFilter, value);
            }
        }

        // Customized Column Resizing
        private bool? privateEnableColumnResizing;

        /// <summary>
        /// Nullable, unlike the grid-wide bool of the same name, so a column can hold no value at
        /// all. It starts null.
        /// </summary>
        public bool? enableColumnResizing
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
        /// enableCellEdit, enableCellEditOnFocus and allowCellFocus all start false, so editing and
        /// cell focus must be turned on per column.
        /// </summary>
        private bool privateEnableCellEdit;
        public bool enableCellEdit
        {
            get
            {
                return privateEnableCellEdit;
            }
            set
            {
                SetValue(ref privateEnableCellEdit, value);
            }
        }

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

        private bool privateAllowCellFocus;
        public bool allowCellFocus
        {
            get
            {
                return privateAllowCellFocus;
            }
            set
            {
                SetValue(ref privateAllowCellFocus, value);
            }
        }

        /// <summary>
        /// Derived from DataType and has no setter. It returns null when no DataType is assigned.
        /// </summary>
        public string type
        {
            get
            {
                return privateDataType?.Type;
            }
        }
        private UiGridDataType privateDataType;

        /// <summary>
        /// The setter stores the new type and then overwrites cellClass and headerCellClass from
        /// it. Setting DataType to null sets both classes to null.
        /// </summary>
        public UiGridDataType DataType
        {
            get { return privateDataType; }
            set
            {
                SetValue(ref privateDataType, value);
                cellClass = privateDataType?.GridCellClass;
                headerCellClass = privateDataType?.HeaderCellClass;
                // Only the Date type also writes cellFilter, using the medium date-time format.
                // This replaces any custom cellFilter set earlier, and switching later to another
                // type leaves the date filter in place. When both are needed, set cellFilter after
                // DataType.
                if (value == UiGridDataType.Date)
                {
                    cellFilter = UiGridConstants.DateTimeCellFilterMedium();
                }
            }
        }

        private object cellToolTipPrivate;
        /// <summary>
        /// Typed as object, so a string or any other value can be stored; headerTooltip below works
        /// the same way.
        /// </summary>
        public object cellTooltip
        {
            get
            {
                return cellToolTipPrivate;
            }
            set
            {
                SetValue(ref cellToolTipPrivate, value);
            }
        }

        private object headerTooltipPrivate;
        public object headerTooltip
        {
            get
            {
                return headerTooltipPrivate;
            }
            set
            {
                SetValue(ref headerTooltipPrivate, value);
            }
        }

        /// <summary>
        /// Filtering starts off for a column, unlike sorting. Providers turn it on per column, as
        /// each absorbency column does.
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

        /// <summary>
        /// Null until a FilterOption is assigned; that object carries a type string and,
        /// optionally, a list of select choices.
        /// </summary>
        private FilterOption privateFilter;
        public FilterOption filter
        {
            get
            {
                return privateFilter;
            }
            set
            {
                SetValue(ref privateFilter, value);
            }
        }

        /// <summary>
        /// Null means this column has no sort. SortOptions.CreateAscending builds an ascending sort
        /// with a given priority.
        /// </summary>
        private SortOptions privateSort;
        public SortOptions sort
        {
            get
            {
                return privateSort;
            }
            set
            {
                SetValue(ref privateSort, value);
            }
        }

        /// <summary>
        /// Starts explicitly at UiGridSortingAlgorithmType.Default instead of being left
        /// unassigned.
        /// </summary>
        private UiGridSortingAlgorithmType privateSortingAlgorithmType = UiGridSortingAlgorithmType.Default;
        public UiGridSortingAlgorithmType SortingAlgorithmType
        {
            get
            {
                return privateSortingAlgorithmType;
            }
            set
            {
                SetValue(ref privateSortingAlgorithmType, value);
            }
        }

        /// <summary>
        /// The private setter means only the DataType setter in this class assigns it; the same
        /// holds for headerCellClass.
        /// </summary>
        private string privateCellClass;
        public string cellClass
        {
            get { return privateCellClass; }
            private set
            {
                SetValue(ref privateCellClass, value);
            }
        }

        private string privateHeaderCellClass;
        public string headerCellClass
        {
            get { return privateHeaderCellClass; }
            private set
            {
                SetValue(ref privateHeaderCellClass, value);
            }
        }

        /// <summary>
        /// aggregationType, aggregationHideLabel and footerCellFilter each start at their type's
        /// default value until a provider sets them.
        /// </summary>
        private UiGridConstants.AggregationTypes privateAggregationType;
        public UiGridConstants.AggregationTypes aggregationType
        {
            get
            {
                return privateAggregationType;
            }
            set
            {
                SetValue(ref privateAggregationType, value);
            }
        }

        private bool privateAggregationHideLabel;
        public bool aggregationHideLabel
        {
            get
            {
                return privateAggregationHideLabel;
            }
            set
            {
                SetValue(ref privateAggregationHideLabel, value);
            }
        }

        private string privateFooterCellFilter;
        public string footerCellFilter
        {
            get
            {
                return privateFooterCellFilter;
            }
            set
            {
                SetValue(ref privateFooterCellFilter, value);
            }
        }

        private string privateFooterCellTemplate;
        /**
         * Define a template for an individual footer cell, using footerCellTemplate grid option.
         * does not have access to the edit functionality from the grid;  
         * GridFooterTemplate can be used for a template that has access to the grid as a whole.
         */
        public string footerCellTemplate
        {
            get
            {
                return privateFooterCellTemplate;
            }
            set
            {
                SetValue(ref privateFooterCellTemplate, value);
            }
        }

        /// <summary>
        /// Null until assigned. Each item pairs an Oid with a DisplayName (see GridDropdownItem).
        /// </summary>
        private IList<GridDropdownItem> privateEditDropdownOptionsArray;
        /// <summary>
        /// This IList sets the values possible for the drop down cell editor
        /// </summary>
        public IList<GridDropdownItem> editDropdownOptionsArray
        {
            get
            {
                return privateEditDropdownOptionsArray;
            }
            set
            {
                SetValue(ref privateEditDropdownOptionsArray, value);
            }
        }

        /// <summary>
        /// A plain int that starts at 0. Nothing in this class keeps positions unique across
        /// columns.
        /// </summary>
        private int position;
        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                SetValue(ref position, value);

            }
        }

        /// <summary>
        /// The pinning flags start false and are stored independently, with no checks between them.
        /// </summary>
        private bool privateEnablePinning;
        public bool enablePinning
        {
            get
            {
                return privateEnablePinning;
            }
            set
            {
                SetValue(ref privateEnablePinning, value);
            }
        }

        private bool privatePinnedLeft;
        public bool pinnedLeft
        {
            get
            {
                return privatePinnedLeft;
            }
            set
            {
                SetValue(ref privatePinnedLeft, value);
            }
        }

        private bool privatePinnedRight;
        public bool pinnedRight
        {
            get
            {
                return privatePinnedRight;
            }
            set
            {
                SetValue(ref privatePinnedRight, value);
            }
        }

        private bool privateHidePinLeft;
        public bool hidePinLeft
        {
            get
            {
                return privateHidePinLeft;
            }
            set
            {
                SetValue(ref privateHidePinLeft, value);
            }
        }

        private bool privateHidePinRight;
        public bool hidePinRight
        {
            get
            {
                return privateHidePinRight;
            }
            set
            {
                SetValue(ref privateHidePinRight, value);
            }
        }

        /// <summary>
        /// An auto-property, so unlike the other properties it is assigned directly and does not go
        /// through SetValue.
        /// </summary>
        public string PropertyTypeId { get; set; }
    }
}
