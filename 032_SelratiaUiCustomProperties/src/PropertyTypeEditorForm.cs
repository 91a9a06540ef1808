/*
 * Edits a single custom property type in a dialog. The constructor fills the data-type and
 * table-name lists and binds a blank PropertyType. Assigning PropertiesType switches between add
 * and edit mode and refills the controls through InitPropertyType. On Ok, IsValid checks the
 * inputs and CollectData writes the control values back into the same object; in add mode a
 * database lookup can keep the dialog open. While the table-name popup is open, OnItemChecking is
 * attached to keep at least one table checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Ui.Message.Windows;
using Selratia.Data.Properties;

namespace Selratia.Ui.CustomProperties
{
    public partial class PropertyTypeEditorForm : RootForm2
    {
        /// <summary>
        /// The object being edited in place; CollectData mutates it and callers read it back
        /// through PropertiesType.
        /// </summary>
        private ICustomPropertyType customPropertiesType;
        /// <summary>
        /// True only after a non-null value is assigned to PropertiesType; it decides whether the
        /// ID is editable and written, and whether the database duplicate check runs.
        /// </summary>
        private bool editExistingProperty;
        private string defaultTableName;
        private PropertiesBO propertiesBusinessObject;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICustomPropertyType PropertiesType
        {
            get
            {
                return customPropertiesType;
            }
            set
            {
                // Assigning null creates a blank type and puts the form in add mode; this relies
                // on propertiesBusinessObject, which the constructor sets.
                customPropertiesType = value ?? new PropertyType(propertiesBusinessObject.PropertyTypeSet);
                editExistingProperty = value != null;
                // The flag must be set before this call, because InitPropertyType picks its branch
                // from it.
                InitPropertyType();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DefaultPropertyTableName
        {
            get => defaultTableName;
            set
            {
                defaultTableName = value;
                // In edit mode the table names loaded from the edited type are kept; only add mode
                // shows the default.
                if (!editExistingProperty)
                {
                    checkedComboBoxEditTableName.Text = defaultTableName;
                }
            }
        }

        public PropertyTypeEditorForm(PropertiesBO propertiesBo)
        {
            InitializeComponent();

            ImageLoader imageLoader = ImageLoader.Instance;
            Icon = imageLoader.GetCustomPropertiesIcon();

            // The default must be set and both lists filled before InitPropertyType runs, since
            // add mode copies the default into the table combo and selects a data type.
            defaultTableName = CustomPropertiesType.SAMPLE.Name;
            InitDataTypes();
            InitTableNames();

            this.editExistingProperty = false;
            this.propertiesBusinessObject = propertiesBo;
            customPropertiesType = new PropertyType(propertiesBo.PropertyTypeSet);
            InitPropertyType();
        }

        /// <summary>
        /// Edit mode hides the ID text box and shows the ID in the bold label, so it cannot be
        /// changed. Add mode resets every field to defaults: RegEx ".*", sort order "0" and data
        /// type STRING.
        /// </summary>
        private void InitPropertyType()
        {
            if (editExistingProperty)
            {
                Text = TextRes.EditPropertyType;
                textEditId.Visible = false;
                labelControlIdValue.Visible = true;

                labelControlIdValue.Text = customPropertiesType.ID;
                textEditDefaultLabel.Text = customPropertiesType.Label;
                textEditDefaultValue.Text = customPropertiesType.DefaultValue;
                textEditMaxValue.Text = customPropertiesType.MaxValue;
                textEditMinValue.Text = customPropertiesType.MinValue;
                textEditRegEx.Text = customPropertiesType.RegEx;
                textEditSortOrder.Text = customPropertiesType.PropertyTypeSortOrder;
                checkedComboBoxEditTableName.EditValue = customPropertiesType.TableName;
                comboBoxEditDataType.EditValue = customPropertiesType.DataType;
                checkEditPrivate.Checked = customPropertiesType.Private;
                checkEditMandatory.Checked = customPropertiesType.Mandatory;
            }
            else
            {
                Text = TextRes.AddPropertyType;

                textEditId.Text = "";
                textEditId.Visible = true;
                labelControlIdValue.Visible = false;
                labelControlIdValue.Text = "";
                textEditDefaultLabel.Text = "";
                textEditDefaultValue.Text = "";
                textEditMaxValue.Text = "";
                textEditMinValue.Text = "";
                textEditRegEx.Text = ".*";
                textEditSortOrder.Text = "0";
                checkedComboBoxEditTableName.Text = defaultTableName;
                comboBoxEditDataType.EditValue = PropertyDataType.STRING;
                checkEditPrivate.Checked = false;
                checkEditMandatory.Checked = false;
            }
        }

        /// <summary>
        /// Copies control values into customPropertiesType; the ID is written only in add mode, so
        /// an existing type keeps its ID.
        /// </summary>
        private void CollectData()
        {
            if(!editExistingProperty)
            {
                customPropertiesType.ID = textEditId.Text;
            }
            customPropertiesType.Label = textEditDefaultLabel.Text;
            customPropertiesType.DefaultValue = textEditDefaultValue.Text;
            customPropertiesType.MaxValue = textEditMaxValue.Text;
            customPropertiesType.MinValue = textEditMinValue.Text;
            customPropertiesType.RegEx = textEditRegEx.Text;
            customPropertiesType.PropertyTypeSortOrder = textEditSortOrder.Text;
            // Stores the checked combo's display text, which holds the checked table names as one
            // string.
            customPropertiesType.TableName = checkedComboBoxEditTableName.Text;
            // The data type is read back as text and parsed, so it must match an enum name as
            // listed by InitDataTypes.
            customPropertiesType.DataType = ParsePropertyDataType(comboBoxEditDataType.Text);
            customPropertiesType.Private = checkEditPrivate.Checked;
            customPropertiesType.Mandatory = checkEditMandatory.Checked;
        }

        /// <summary>
        /// Lists the enum names as plain strings; ParsePropertyDataType turns the chosen text back
        /// into the value.
        /// </summary>
        private void InitDataTypes()
        {
            foreach (var enumValue in Enum.GetNames(typeof(PropertyDataType)))
            {
                comboBoxEditDataType.Properties.Items.Add(enumValue);
            }
        }

        private void InitTableNames()
        {
            foreach (CustomPropertiesType tableName in CustomPropertiesType.ALL_CUSTOMPROPERTIES_LIST)
            {
                // Entries with an empty name are not offered as tables.
                if (!String.IsNullOrEmpty(tableName.Name))
                {
                    checkedComboBoxEditTableName.Properties.Items.Add(tableName.Name);
                }
            }
        }

        /// <summary>
        /// The TryParse result is ignored, so text that does not match a name (case-insensitive)
        /// yields default(PropertyDataType), the enum's zero value.
        /// </summary>
        private PropertyDataType ParsePropertyDataType(string value)
        {
            PropertyDataType dataType;
            Enum.TryParse(value, true, out dataType);
            return dataType;
        }

        /// <summary>
        /// Collects data only after validation passes. In add mode, an ID already in the database
        /// shows a message and returns without setting DialogResult, so the dialog stays open;
        /// customPropertiesType has already been updated by then.
        /// </summary>
        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            if (IsValid())
            {
                CollectData();

                if (!editExistingProperty)
                {
                    if (CustomPropertyContainerImpl.ExistsPropertyTypeInDatabase(customPropertiesType))
                    {
                        MessageBoxHelper.Instance.Information(String.Format(TextRes.TypeAlreadyExistsInDb, customPropertiesType.ID));
                        return;
                    }
                }
                DialogResult = DialogResult.OK;
            }
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Reaches the list inside the popup window and subscribes to its item checks; CloseUp
        /// unsubscribes, so reopening the popup does not attach the handler twice.
        /// </summary>
        private void checkedComboBoxEditTableName_Popup(object sender, EventArgs e)
        {
            if (sender is DevExpress.Utils.Win.IPopupControl popup)
            {
                if (popup.PopupWindow is DevExpress.XtraEditors.Popup.CheckedPopupContainerForm popupForm)
                {
                    if (popupForm.ActiveControl is DevExpress.XtraEditors.CheckedListBoxControl popupEdit)
                    {
                        popupEdit.ItemChecking += OnItemChecking;
                    }
                }
            }
        }

        private void checkedComboBoxEditTableName_CloseUp(object sender, CloseUpEventArgs e)
        {
            if (sender is DevExpress.Utils.Win.IPopupControl popup)
            {
                if (popup.PopupWindow is DevExpress.XtraEditors.Popup.CheckedPopupContainerForm popupForm)
                {
                    if (popupForm.ActiveControl is DevExpress.XtraEditors.CheckedListBoxControl popupEdit)
                    {
                        popupEdit.ItemChecking -= OnItemChecking;
                    }
                }
            }
        }
        /// <summary>
        /// Checking an item is always allowed. Unchecking item 0 is always cancelled. Unchecking
        /// any other item is cancelled when it is the only checked one. Example: with items 0 and 2
        /// checked, unchecking 2 sees a count of 2 and is allowed; with only 2 checked, the count
        /// is 1 and it is cancelled.
        /// </summary>
        private void OnItemChecking(object sender, DevExpress.XtraEditors.Controls.ItemCheckingEventArgs e)
        {
            if (CheckItem(e))
            {
                return;
            }

            if (e.NewValue == CheckState.Unchecked && e.Index == 0)
            {
                e.Cancel = true;
            }
            else
            {
                int numberOfCheckedItems = GetCheckedItemsNumber(sender);
                e.Cancel = numberOfCheckedItems == 1;
            }
        }

        private static int GetCheckedItemsNumber(object sender)
        {
            // If the sender is not a list, this returns 0, so the uncheck is not cancelled.
            if (sender is DevExpress.XtraEditors.CheckedListBoxControl list)
            {
                return list.CheckedItemsCount;
            }

            return 0;
        }

        private static bool CheckItem(DevExpress.XtraEditors.Controls.ItemCheckingEventArgs e)
        {
            return e.NewValue == CheckState.Checked;
        }

        /// <summary>
        /// Runs the checks in order; the first failure shows its message and returns false. Empty
        /// checks use trimmed text, but length limits use the raw text: table names 100, ID 20 (add
        /// mode only), label 100, RegEx 1000, default value 2000.
        /// </summary>
        private bool IsValid()
        {
            if (!editExistingProperty && String.IsNullOrEmpty(textEditId.Text.Trim()))
            {
                MessageBoxHelper.Instance.Information(TextRes.IdCannotBeEmpty);
                return false;
            }
            if (String.IsNullOrEmpty(textEditDefaultLabel.Text.Trim()))
            {
                MessageBoxHelper.Instance.Information(TextRes.DefaultLabelCannotBeEmpty);
                return false;
            }
            // Min and max are compared only when both are non-empty and parse as doubles. Min "10"
            // with max "5" fails; if either does not parse, the comparison is skipped.
            if (!String.IsNullOrEmpty(textEditMinValue.Text) && !String.IsNullOrEmpty(textEditMaxValue.Text) &&
                Double.TryParse(textEditMinValue.Text, out var minValue) && Double.TryParse(textEditMaxValue.Text, out var maxValue))
            {
                if (minValue > maxValue)
                {
                    MessageBoxHelper.Instance.Information(TextRes.MinValueIsGreaterThanMaxValue);
                    return false;
                }
            }
            if (checkedComboBoxEditTableName.Text.Length > 100)
            {
                MessageBoxHelper.Instance.Information(TextRes.TooManyTableNamesSelected);
                return false;
            }
            if (!editExistingProperty && textEditId.Text.Length > 20)
            {
                MessageBoxHelper.Instance.Information(TextRes.IdIsTooLong);
                return false;
            }
            if (textEditDefaultLabel.Text.Length > 100)
            {
                MessageBoxHelper.Instance.Information(TextRes.DefaultLabelIsTooLong);
                return false;
            }
            if (textEditRegEx.Text.Length > 1000)
            {
                MessageBoxHelper.Instance.Information(TextRes.RegExIsTooLong);
                return false;
            }
            if (textEditDefaultValue.Text.Length > 2000)
            {
                MessageBoxHelper.Instance.Information(TextRes.DefaultValueIsTooLong);
                return false;
            }
            return true;
        }
    }
}
