/*
 * Edits a file-valued custom property through a hyperlink editor: the link text is the file name,
 * the Delete button clears the value, the Combo button loads a file's bytes from disk, and
 * following the link saves the bytes to a chosen path. The value crosses the control's boundary as
 * a serialized string through EditValue, and Property feeds that string in from its Value.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.CustomProperty;
using Selratia.Domain.Interfaces.Services;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Controls.UI;

public partial class FileCustomPropertyControl : XtraUserControl
{
    #region Fields - Dependency Injection

    /// <summary>
    /// Stays null when ServiceLocator.ObjectFactory is null.
    /// </summary>
    private readonly ISerializationService serializationService = ServiceLocator.ObjectFactory?.Create<ISerializationService>();
    private readonly IFileCustomPropertyService fileCustomPropertyService = ServiceLocator.ObjectFactory?.Create<IFileCustomPropertyService>();

    #endregion

    #region Fields

    private Property property;
    private FileCustomProperty fileCustomProperty;

    #endregion

    #region Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string EditValue
    {
        // Serializes the held FileCustomProperty, including any bytes picked through the Combo
        // button.
        get => serializationService.Serialize(fileCustomProperty, SerializationContext.BlobDeblob);

        set
        {
            if (value is null)
            {
                FileCustomProperty = null;
                return;
            }

            FileCustomProperty = serializationService.Deserialize<FileCustomProperty>(value, SerializationContext.BlobDeblob);
        }
    }

    private FileCustomProperty FileCustomProperty
    {
        set
        {
            this.fileCustomProperty = value;
            // Keeps the link text in step with the held object's Name, or null when there is no
            // object.
            this.hyperLinkEdit1.Text = this.fileCustomProperty == null ? null : this.fileCustomProperty.Name;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Property Property
    {
        set
        {
            this.property = value;
            // Routes the stored string through the EditValue setter, so a null Value clears the
            // editor.
            this.EditValue = this.property.Value;
        }
    }

    #endregion

    #region Constructors

    public FileCustomPropertyControl()
    {
        InitializeComponent();
    }

    #endregion

    #region UI Event Handlers

    private void hyperLinkEdit1_OpenLink(object sender, OpenLinkEventArgs e)
    {
        if (fileCustomProperty is not null
            && property is not null)
        {
            // Bytes are fetched from the file container of the property's type only when first
            // needed.
            if (fileCustomProperty.EditValue is null)
            {
                this.fileCustomPropertyService.LoadFileFromFileContainer(fileCustomProperty, property.PropertyType.ContainerOid);
            }

            if (fileCustomProperty.EditValue is not null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        File.WriteAllBytes(dialog.FileName, fileCustomProperty.EditValue);
                    }
                }
            }
        }

        // Marking the event handled stops the editor's own attempt to open the link text.
        e.Handled = true;
    }

    private void hyperLinkEdit1_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        if (e.Button.Kind == ButtonPredefines.Delete)
        {
            this.FileCustomProperty = null;
            return;
        }

        if (e.Button.Kind == ButtonPredefines.Combo)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.hyperLinkEdit1.Text = dialog.SafeFileName;

                    // This path changes the held object directly rather than through the
                    // FileCustomProperty setter, which is why the link text is set separately
                    // above.
                    if (fileCustomProperty == null)
                    {
                        fileCustomProperty = new FileCustomProperty();
                    }

                    fileCustomProperty.EditValue = File.ReadAllBytes(dialog.FileName);
                    fileCustomProperty.Name = dialog.SafeFileName;
                    // Flagged Dirty after the new bytes and name are set.
                    fileCustomProperty.Dirty = true;
                }
            }
        }
    }

    #endregion
}
