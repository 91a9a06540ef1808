using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Data.Properties;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.Ui.CustomProperties
{
    /// <summary>
    /// Lists the enumeration values of one custom property type (the lower half of the custom
    /// properties editor) and removes a value on request. The values come from the container's
    /// PropertiesDS; a removal goes to the database through CustomPropertyContainerImpl.
    /// </summary>
    public class CustomPropertyEnumerationControl : XtraUserControl
    {
        public event CustomPropertyEnumerationChangedEventHandler CustomPropertyEnumerationChanged;
        public delegate void CustomPropertyEnumerationChangedEventHandler(object sender, EventArgs e);

        private readonly GridControl gridControlPropertyEnums;
        private readonly GridView gridViewPropertyEnums;
        private readonly SimpleButton simpleButtonRemovePropertyEnum;

        private CustomPropertyContainerImpl customPropertyContainerImpl;
        /// <summary>
        /// CustomPropertyContainerImpl holding the enumeration values of the property types.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomPropertyContainerImpl CustomPropertyContainerImpl
        {
            get => customPropertyContainerImpl;
            set
            {
                customPropertyContainerImpl = value;
                UpdateGrid();
            }
        }

        private string propertyTypeId;
        /// <summary>
        /// ID of the property type whose enumeration values are shown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PropertyTypeId
        {
            get => propertyTypeId;
            set
            {
                propertyTypeId = value;
                UpdateGrid();
            }
        }

        /// <summary>
        /// Returns or sets the focusedRowHandle
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FocusedRowHandle
        {
            get => gridViewPropertyEnums.FocusedRowHandle;
            set => gridViewPropertyEnums.FocusedRowHandle = value;
        }

        public CustomPropertyEnumerationControl()
        {
            gridControlPropertyEnums = new GridControl();
            gridViewPropertyEnums = new GridView();
            simpleButtonRemovePropertyEnum = new SimpleButton();

            gridControlPropertyEnums.MainView = gridViewPropertyEnums;
            gridControlPropertyEnums.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridControlPropertyEnums.Location = new System.Drawing.Point(0, 0);
            gridControlPropertyEnums.Size = new System.Drawing.Size(716, 94);
            gridViewPropertyEnums.OptionsBehavior.Editable = false;

            simpleButtonRemovePropertyEnum.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            simpleButtonRemovePropertyEnum.Location = new System.Drawing.Point(636, 98);
            simpleButtonRemovePropertyEnum.Size = new System.Drawing.Size(80, 23);
            simpleButtonRemovePropertyEnum.Text = "Remove";
            simpleButtonRemovePropertyEnum.Click += simpleButtonRemovePropertyEnum_Click;

            Controls.Add(gridControlPropertyEnums);
            Controls.Add(simpleButtonRemovePropertyEnum);
            Size = new System.Drawing.Size(716, 124);
        }

        public void UpdateGrid()
        {
            int focusedRow = gridViewPropertyEnums.FocusedRowHandle;

            if (customPropertyContainerImpl != null)
            {
                gridControlPropertyEnums.DataSource =
                    (from row in customPropertyContainerImpl.PropertiesDS.PropertyEnumeration
                     where row.RowState != System.Data.DataRowState.Deleted && row.PropertyType_ID == propertyTypeId
                     orderby row.IsSortOrderNull() ? 0 : row.SortOrder
                     select new PropertyEnum(row.PropertyType_ID, row.PropertyValue, row.IsLabelNull() ? "" : row.Label,
                         row.IsSortOrderNull() ? 0 : row.SortOrder,
                         row.IsAllowedParentValuesRegExNull() ? "" : row.AllowedParentValuesRegEx,
                         row.IsPropertyEnumeration_OIDNull() ? Guid.Empty : row.PropertyEnumeration_OID)).ToList();
            }

            gridViewPropertyEnums.FocusedRowHandle = focusedRow;
        }

        private PropertyEnum GetSelectedPropertyEnum()
        {
            return gridViewPropertyEnums.GetRow(gridViewPropertyEnums.FocusedRowHandle) as PropertyEnum;
        }

        private void simpleButtonRemovePropertyEnum_Click(object sender, EventArgs e)
        {
            PropertyEnum propertyEnum = GetSelectedPropertyEnum();
            if (propertyEnum == null)
            {
                return;
            }
            if (MessageBoxHelper.Instance.OKCancelQuestion(TextRes.DoYouReallyWantDeletePropertyEnum) == DialogResult.OK)
            {
                CustomPropertyContainerImpl.DeletePropertyEnumerationFromDatabase(propertyEnum);
                UpdateGrid();
                CustomPropertyEnumerationChanged?.Invoke(this, new EventArgs());
            }
        }
    }
}
