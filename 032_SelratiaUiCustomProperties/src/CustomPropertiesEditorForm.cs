/*
 * Lets the user pick a property table from a combo box, edit its custom property types in the
 * upper pane and, for enumeration types, edit their values in the lower pane. The combo box is
 * filled from the sorted list of all custom property types. Each selection builds a
 * CustomPropertyContainerImpl that both grid controls share. A change reported by either control
 * rebuilds that container and puts the focused rows back. Selecting a type in the upper control
 * passes its ID to the lower control and enables the lower control only for enumeration data
 * types; otherwise a hint on the lower pane explains why it is disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Controls.UI;
using Selratia.Ui.CustomProperties;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Selratia.Ui.CustomProperties
{
    /// <summary>
    /// Dialog form to edit user properties for a table
    /// </summary>
    public partial class CustomPropertiesEditorForm : RootForm2
    {
        #region Members

        /// <summary>
        /// Sorted copy of all property types. Its order matches the combo box items, and
        /// InitCustomPropertyTypesContainer searches it by name.
        /// </summary>
        private IList<CustomPropertiesType> customPropertiesTypes = null;
        /// <summary>
        /// Container shared by both controls; each rebuild replaces it with a new instance instead
        /// of updating it.
        /// </summary>
        private CustomPropertyContainerImpl customPropertyContainerImpl = null;

        public CustomPropertiesEditorForm()
        {
            InitializeComponent();
  
            var imgLoader = Images.ImageLoader.Instance;
            Icon = imgLoader.GetCustomPropertiesIcon();

            // The library's default controller is used here, so the delay and location set below
            // apply to that shared controller.
            toolTipController = ToolTipController.DefaultController;
            toolTipController.InitialDelay = 500;
            toolTipController.ToolTipLocation = DevExpress.Utils.ToolTipLocation.RightBottom;

            customPropertyTypesControl.CustomPropertyTypeSelectionChanged += OnCustomPropertyTypeSelectionChanged;
            customPropertyTypesControl.CustomPropertyTypeChanged += OnCustomPropertyTypeChanged;
            customPropertyEnumerationControl.CustomPropertyEnumerationChanged += OnCustomPropertyEnumerationChanged;

            // Runs after the event handlers are attached, so selecting the first item there can
            // build the first container through comboBoxEditTableName_SelectedIndexChanged.
            CollectAllCustomPropertyTypes();
        }

        private void OnCustomPropertyEnumerationChanged(object sender, EventArgs e)
        {
            // Row handles are saved before the rebuild and set again afterwards, so the same rows
            // stay focused once both controls hold the new container.
            int currentTypeSelection = customPropertyTypesControl.FocusedRowHandle;
            int currentEnumSelection = customPropertyEnumerationControl.FocusedRowHandle;

            InitCustomPropertyTypesContainer();

            customPropertyTypesControl.FocusedRowHandle = currentTypeSelection;
            customPropertyEnumerationControl.FocusedRowHandle = currentEnumSelection;
        }

        private void OnCustomPropertyTypeChanged(object sender, EventArgs e)
        {
            int currentTypeSelection = customPropertyTypesControl.FocusedRowHandle;
            int currentEnumSelection = customPropertyEnumerationControl.FocusedRowHandle;

            InitCustomPropertyTypesContainer();

            customPropertyTypesControl.FocusedRowHandle = currentTypeSelection;
            customPropertyEnumerationControl.FocusedRowHandle = currentEnumSelection;
        }

        private void OnCustomPropertyTypeSelectionChanged(object sender, CustomPropertyTypeSelectionChangedEventArgs e)
        {
            if (e.CustomPropertiesType != null)
            {
                customPropertyEnumerationControl.PropertyTypeId = e.CustomPropertiesType.ID;
                // Only ENUM and RADIO_ENUM types have values to edit in the lower pane.
                if (e.CustomPropertiesType.DataType == PropertyDataType.ENUM || 
                    e.CustomPropertiesType.DataType == PropertyDataType.RADIO_ENUM)
                {
                    customPropertyEnumerationControl.Enabled = true;
                    this.toolTipController.HideHint();
                    this.toolTipController.SetToolTip(splitContainerControl.Panel2, string.Empty);
                }
                else
                {
                    customPropertyEnumerationControl.Enabled = false;

                    // The text stored here is what splitContainerControl_Panel2_MouseMove shows
                    // while the lower pane is disabled.
                    this.toolTipController.SetToolTip(splitContainerControl.Panel2, TextRes.SelectEnumPropertyType);
                }
            }
            else
            {
                // No type is focused, so the lower control gets an empty ID and is disabled.
                customPropertyEnumerationControl.PropertyTypeId = string.Empty;
                customPropertyEnumerationControl.Enabled = false;

                this.toolTipController.SetToolTip(splitContainerControl.Panel2, TextRes.SelectEnumPropertyType);
            }
        }

        private void CollectAllCustomPropertyTypes()
        {
            customPropertiesTypes = CustomPropertiesType.ALL_CUSTOMPROPERTIES_LIST
                .OrderBy(c => c.Name)
                .ToList();
            this.comboBoxEditTableName.Properties.Items.Clear();
            foreach (CustomPropertiesType cpType in customPropertiesTypes)
            {
                // A type with an empty name is listed under the AllPropertyTypes text, which
                // InitCustomPropertyTypesContainer treats as the all-types entry.
                this.comboBoxEditTableName.Properties.Items.Add(string.IsNullOrEmpty(cpType.Name) ? TextRes.AllPropertyTypes : cpType.Name);
            }
            comboBoxEditTableName.SelectedIndex = 0;
        }

        #endregion


        #region Event Handler

        private void comboBoxEditTableName_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitCustomPropertyTypesContainer();
        }

        #endregion

        private void InitCustomPropertyTypesContainer()
        {
            // The all-types entry gets a container for NONE and leaves DefaultPropertyTableName as
            // it was.
            if (this.comboBoxEditTableName.SelectedItem.Equals(TextRes.AllPropertyTypes))
            {
                this.customPropertyContainerImpl = new CustomPropertyContainerImpl(CustomPropertiesType.NONE);
            }
            else
            {
                // Otherwise the first type whose name equals the selected text is used; if no name
                // matches, the previous container stays in place.
                foreach (CustomPropertiesType cpType in customPropertiesTypes)
                {
                    if (cpType.Name.Equals(this.comboBoxEditTableName.SelectedItem))
                    {
                        this.customPropertyContainerImpl = new CustomPropertyContainerImpl(cpType);
                        this.customPropertyTypesControl.DefaultPropertyTableName = this.comboBoxEditTableName.SelectedItem.ToString();
                        break;
                    }
                }
            }
            this.customPropertyTypesControl.CustomPropertyContainerImpl = this.customPropertyContainerImpl;
            this.customPropertyEnumerationControl.CustomPropertyContainerImpl = this.customPropertyContainerImpl;
        }

        #region TOOLTIP

        private readonly DevExpress.Utils.ToolTipController toolTipController;

        #region Grid
        private void splitContainerControl_Panel2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Shows the hint only when no tooltip is active and Panel2 has non-empty tooltip text,
            // which the selection handler clears for enumeration types.
            if (!this.toolTipController.Active && !string.IsNullOrEmpty(toolTipController.GetToolTip(this.splitContainerControl.Panel2)))
            {
                this.toolTipController.ShowHint(toolTipController.GetToolTip(this.splitContainerControl.Panel2));
            }
        }
        #endregion

        #endregion
    }
}
