/*
 * Shows a container's custom property types in a read-only grid ordered by table name, with Add,
 * Edit and Remove actions. Each action opens a modal editor or a confirmation. If the user
 * confirms, it writes through the container's database methods, rebuilds the grid with UpdateGrid
 * and raises CustomPropertyTypeChanged. Focus changes in the grid refresh the cached selection and
 * raise CustomPropertyTypeSelectionChanged. The three actions call the container directly, so it
 * must be assigned before any of them is used.
 */
using System.ComponentModel;
using System.Linq;
using System;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Biz.Interfaces;

namespace Selratia.Ui.CustomProperties
{
    public partial class CustomPropertyTypesControl : XtraUserControl
    {
        /// <summary>
        /// Raised on every focus change with the focused row's property type, which is null when
        /// the focused handle yields no property type.
        /// </summary>
        public event CustomPropertyTypeSelectionChangedEventHandler CustomPropertyTypeSelectionChanged;
        public delegate void CustomPropertyTypeSelectionChangedEventHandler(object sender, CustomPropertyTypeSelectionChangedEventArgs e);

        /// <summary>
        /// Raised only after a confirmed insert, update or delete, with empty event args.
        /// Cancelling a dialog does not raise it.
        /// </summary>
        public event CustomPropertyTypeChangedEventHandler CustomPropertyTypeChanged;
        public delegate void CustomPropertyTypeChangedEventHandler(object sender, EventArgs e);

        private CustomPropertyContainerImpl customPropertyContainerImpl;
        /// <summary>
        /// CustomPropertyContainerImpl containing the relevant CustomProperty-Types.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomPropertyContainerImpl CustomPropertyContainerImpl
        {
            get => customPropertyContainerImpl;
            set
            {
                // Assigning a container rebinds the grid at once, so setting this property
                // replaces the displayed list.
                customPropertyContainerImpl = value;
                UpdateGrid();
            }
        }

        /// <summary>
        /// Passed to every PropertyTypeEditorForm that this control opens. The constructor creates
        /// one, so it is non-null unless a caller assigns null.
        /// </summary>
        private PropertiesBO propertiesBo;
        /// <summary>
        /// PropertiesBO containing information at which place (database) relevant domain objects (e. g. OperationDO) can be resolved.
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertiesBO PropertiesBo
        {
            get => propertiesBo;
            set => propertiesBo = value;
        }


        /// <summary>
        /// Updated only in the focus-changed handler, so it holds the type from the last focus
        /// change rather than a live read of the grid.
        /// </summary>
        private ICustomPropertyType selectedCustomPropertyType;

        /// <summary>
        /// Returns the selected CustomPropertyType.
        /// </summary>
        public ICustomPropertyType SelectedCustomPropertyType
        {
            get => selectedCustomPropertyType;
        }


        /// <summary>
        /// Returns or sets the focusedRowHandle
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FocusedRowHandle
        {
            get => gridViewPropertyTypes.FocusedRowHandle;
            // Moving focus here raises FocusedRowChanged when the row actually changes, which also
            // updates the selection.
            set => gridViewPropertyTypes.FocusedRowHandle = value;
        }

        private string defaultTableName;
        /// <summary>
        /// Table name (database table for e. g. custom user properties) which is used by default. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DefaultPropertyTableName
        {
            get => defaultTableName;
            set => defaultTableName = value;
        }

        public CustomPropertyTypesControl()
        {
            InitializeComponent();
            // Used only as the preset table name for new types created with Add.
            defaultTableName = CustomPropertiesType.SAMPLE.Name;
            propertiesBo = new PropertiesBO();
        }

        public void UpdateGrid()
        {
            // Falls back to row 0 when the view is absent, so the first row is focused.
            int focusedRow = 0;
            if (gridViewPropertyTypes != null)
            {
                focusedRow = gridViewPropertyTypes.FocusedRowHandle;
            }

            // Without a container, the grid keeps whatever data source it already had.
            if (customPropertyContainerImpl != null)
            {
                // Row handles follow this TableName ordering, not the container's own order.
                gridControlPropertyTypes.DataSource = from c in customPropertyContainerImpl.CustomPropertyTypes orderby c.TableName select c;
            }

            if (gridViewPropertyTypes != null)
            {
                // Focus is restored by position, not by item. After a delete, the same handle can
                // point at a different type: focusing row 2 and deleting row 1 leaves focus on the
                // former row 3.
                gridViewPropertyTypes.FocusedRowHandle = focusedRow;
            }
        }

        private void repositoryItemButtonEditRemove_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ICustomPropertyType propType = GetSelectedPropertyType();
            string question = TextRes.DoYouReallyWantDeletePropertyType;
            // ENUM and LookupEnum types get a different confirmation text from other data types.
            if (propType.DataType == PropertyDataType.ENUM || propType.DataType == PropertyDataType.LookupEnum)
            {
                question = TextRes.DoYouReallyWantDeletePropertyTypeAndPropertyEnums;
            }
            // Any answer other than OK skips the delete and the change event.
            if (MessageBoxHelper.Instance.OKCancelQuestion(question) == System.Windows.Forms.DialogResult.OK)
            {
                CustomPropertyContainerImpl.DeletePropertyTypeFromDatabase(propType);
                UpdateGrid();
                TriggerChangeEvent();
            }
            // refresh the grid
            gridViewPropertyTypes.FocusedRowHandle = -1;
            // Setting -1 first forces a real focus change, even if row 0 was already focused.
            // FocusedRowChanged then fires and the selection event is re-sent. This runs after a
            // cancel as well.
            gridViewPropertyTypes.FocusedRowHandle = 0;
        }

        private void repositoryItemButtonEditEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The editor receives the focused type. On OK, whatever the form holds in
            // PropertiesType is written back. Focus is not reset afterwards, so UpdateGrid keeps
            // the same row position.
            PropertyTypeEditorForm propertyTypeEditorForm = new PropertyTypeEditorForm(propertiesBo);
            propertyTypeEditorForm.PropertiesType = GetSelectedPropertyType();
            if (propertyTypeEditorForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                CustomPropertyContainerImpl.UpdatePropertyTypeInDatabase(propertyTypeEditorForm.PropertiesType);
                UpdateGrid();
                TriggerChangeEvent();
            }
        }



        private ICustomPropertyType GetSelectedPropertyType()
        {
            // Returns null when the handle yields no row or the row is not an ICustomPropertyType.
            return gridViewPropertyTypes.GetRow(gridViewPropertyTypes.FocusedRowHandle) as ICustomPropertyType;
        }

        private void simpleButtonAddPropertyType_Click(object sender, EventArgs e)
        {
            PropertyTypeEditorForm propertyTypeEditorForm = new PropertyTypeEditorForm(propertiesBo);
            // Only the Add path presets the table name; the Edit path keeps the type's own values.
            propertyTypeEditorForm.DefaultPropertyTableName = defaultTableName;
            if (propertyTypeEditorForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                CustomPropertyContainerImpl.InsertPropertyTypeIntoDatabase(propertyTypeEditorForm.PropertiesType);
                UpdateGrid();
                TriggerChangeEvent();
            }
            // refresh the grid
            gridViewPropertyTypes.FocusedRowHandle = -1;
            // Same -1-then-0 reset as Remove, so focus lands on the first row and listeners are
            // notified again.
            gridViewPropertyTypes.FocusedRowHandle = 0;
        }

        private void gridViewPropertyTypes_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The cache is set before firing, so a handler reading SelectedCustomPropertyType sees
            // the same value as the event args.
            selectedCustomPropertyType = GetSelectedPropertyType();
            if (CustomPropertyTypeSelectionChanged != null)
            {
                // fire event
                CustomPropertyTypeSelectionChangedEventArgs cea = new CustomPropertyTypeSelectionChangedEventArgs();
                cea.CustomPropertiesType = selectedCustomPropertyType;
                CustomPropertyTypeSelectionChanged(this, cea);
            }
        }

        /// <summary>
        /// Fires an event, if CustomProperties modified in etidor.
        /// </summary>
        private void TriggerChangeEvent()
        {
            // Skipped when nothing is subscribed.
            if (CustomPropertyTypeChanged != null)
            {
                // fire event
                CustomPropertyTypeChanged(this, new EventArgs());
            }
        }
    }
}
