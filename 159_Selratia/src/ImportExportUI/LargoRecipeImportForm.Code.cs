/*
 * Collects a recipe source file, an import template, an optional or required mapping table, a
 * target folder and up to three custom properties, stores them on a LargoRecipeImport worker and
 * starts it. The constructor subscribes to the worker's progress event, and Dispose removes that
 * subscription and cancels the worker. The Import and Update check boxes switch the form between
 * two modes that enable different inputs and apply different validation. Progress events write to
 * the protocol control, and a terminating event re-enables the start button.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.DataBrowser.SelectionForms;
using Selratia.BusinessLayer;
using Selratia.DataImport;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message;

namespace Selratia.ImportExportUI;

public partial class LargoRecipeImportForm : RootForm2
{
    /// <summary>
    /// Settings build up on this worker as dialogs close, so values chosen earlier stay set until
    /// they are overwritten.
    /// </summary>
    private readonly LargoRecipeImport importWorker;
    /// <summary>
    /// Kept in a field so Dispose can unsubscribe with the same delegate instance it subscribed.
    /// </summary>
    private readonly ImportBase.ImportProgressEventHandler onImportProgress;
    private readonly Literals literals;

    /// <summary>
    /// The custom properties for the dropdown lists
    /// </summary>
    private readonly Dictionary<int, Selratia.Biz.Interfaces.ICustomPropertyType> numberCustomPropertyDictionary = new();
    /// <summary>
    /// Keys are combo box indices. All three dictionaries are filled in one loop, so index i holds
    /// the same property object in each of them.
    /// </summary>
    private readonly Dictionary<int, Selratia.Biz.Interfaces.ICustomPropertyType> customerCustomPropertyDictionary = new();
    private readonly Dictionary<int, Selratia.Biz.Interfaces.ICustomPropertyType> colorantSetCustomPropertyDictionary = new();

    public LargoRecipeImportForm()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        ImageLoader imageLoader = ImageLoader.Instance;
        this.Icon = imageLoader.GetColorantSetIcon();
        literals = Literals.Instance;

        importWorker = new LargoRecipeImport();
        onImportProgress = new ImportBase.ImportProgressEventHandler(OnImportProgress);
        importWorker.ImportProgress += onImportProgress;
        // When persistence is not initialized the combo boxes stay empty, and the later enabling
        // in Import mode skips them because their item counts are zero.
        if (SelratiaPersistenceManager.IsInitialized) InitialiseCustomPropertyDropDownButton();
    }

    private void InitialiseCustomPropertyDropDownButton()
    {
        // Only lookup-enum result properties are offered. For example, three such properties give
        // keys 0 to 2 in every dictionary and three items in every combo box.
        List<ICustomPropertyType> resultCustomProperties = new CustomPropertyContainerImpl(CustomPropertiesType.RESULT).CustomPropertyTypes.Where(c => c.DataType == PropertyDataType.LookupEnum).ToList();
        if (0 < resultCustomProperties.Count)
        {
            for (int i = 0; i < resultCustomProperties.Count; i++)
            {
                ICustomPropertyType customProperty = resultCustomProperties[i];
                //Add result custom properties 
                numberCustomPropertyDictionary[i] = customProperty;
                // Items are added in the same order as the dictionary keys, which is what lets
                // SelectedIndex be used as the lookup key.
                this.numberCustomPropertyComboBoxEdit.Properties.Items.Add(customProperty.Label);

                customerCustomPropertyDictionary[i] = customProperty;
                this.customerCustomPropertyComboBoxEdit.Properties.Items.Add(customProperty.Label);

                colorantSetCustomPropertyDictionary[i] = customProperty;
                this.colorantSetCustomPropertyComboBoxEdit.Properties.Items.Add(customProperty.Label);

            }
            NumberCustomPropertyEnabled(true);
            CustomerCustomPropertyEnabled(true);
            ColorantSetCustomPropertyEnabled(true);
        }
        else
        {
            NumberCustomPropertyEnabled(false);
            CustomerCustomPropertyEnabled(false);
            ColorantSetCustomPropertyEnabled(false);
        }
    }

    private void buttonEditSourceFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

        openFileDialog.Filter = literals.GetLiteral("LRF_SHADE_FILE_FILEMASK");
        openFileDialog.FilterIndex = 1;
        openFileDialog.RestoreDirectory = true;

        if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            // The path is stored on the worker, but validation later checks this control's text.
            // The control is read-only, so only this dialog sets that text.
            importWorker.RecipeFileName = openFileDialog.FileName;
            this.buttonEditSourceFile.Text = openFileDialog.FileName;
        }
    }

    private void buttonEditImportTemplate_Click(object sender, System.EventArgs e)
    {
        OpenImportTemplateForm dialog = new OpenImportTemplateForm();

        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            importWorker.TemplateDS = dialog.templateDS;
            // Shows the name of the first entry in the chosen template's Result list.
            buttonEditImportTemplate.Text = dialog.templateDS.Result[0].Name;
        }
    }

    private void buttonImportRecipes_Click(object sender, System.EventArgs e)
    {
        this.protocolControl.Clear();

        if (this.checkEditImport.Checked)
        {
            // Every check runs before returning, so each missing input adds its own protocol line.
            bool presentationError = false;

            if (this.buttonEditSourceFile.Text.Length == 0)
            {
                this.protocolControl.Append(literals.GetLiteral("SOURCE_FILE_NOT_SPECIFIED"));
                presentationError = true;
            }

            if (this.buttonEditImportTemplate.Text.Length == 0)
            {
                this.protocolControl.Append(literals.GetLiteral("IMPORT_TEMPLATE_NOT_SELECTED"));
                presentationError = true;
            }

            if (this.textBoxRecipeFolder.Text.Length == 0)
            {
                this.protocolControl.Append(literals.GetLiteral("TARGET_ROOT_FOLDER_NOT_SPECIFIED"));
                presentationError = true;
            }

            //Get the selected number custom property with the selected index and assign it to the data import
            ICustomPropertyType numberCustomPropertyType;
            // An index that has no key, such as -1 when nothing is selected, leaves the out
            // variable null, and the worker then gets no property for that role.
            numberCustomPropertyDictionary.TryGetValue(numberCustomPropertyComboBoxEdit.SelectedIndex, out numberCustomPropertyType);
            importWorker.NumberCustomPropertyType = numberCustomPropertyType;

            //Get the selected customer custom property with the selected index and assign it to the data import
            ICustomPropertyType customerCustomPropertyType;
            customerCustomPropertyDictionary.TryGetValue(customerCustomPropertyComboBoxEdit.SelectedIndex, out customerCustomPropertyType);
            importWorker.CustomerCustomPropertyType = customerCustomPropertyType;

            //Get the selected colorant set custom property with the selected index and assign it to the data import
            ICustomPropertyType colorantSetCustomPropertyType;
            colorantSetCustomPropertyDictionary.TryGetValue(colorantSetCustomPropertyComboBoxEdit.SelectedIndex, out colorantSetCustomPropertyType);
            importWorker.ColorantSetCustomPropertyType = colorantSetCustomPropertyType;

            // This compares the worker's properties, so it must run after the three assignments
            // above. Those assignments stay on the worker even when validation fails.
            if(AreSomeCustomPropertiesIdentical())
            {
                this.protocolControl.Append(LiteralsResx.SAME_CUSTOM_PROPERTY_USED);
                presentationError = true;
            }

            if (presentationError) return;
            // Import mode is the only one that sets IsVolume, and it is false when only Weight, or
            // neither box, is checked.
            this.importWorker.IsVolume = this.checkEditVolume.Checked;
        }
        else if (this.buttonEditMappingTable.Text.Length == 0)
        {
            // Any state other than Import checked, including both mode boxes unchecked, counts as
            // update mode, which requires a mapping table.
            this.protocolControl.Append(literals.GetLiteral("MAPPINGTABLE_NOT_SPECIFIED"));
            return;
        }

        // Trims only space characters at both ends, for example "  LRF_Import " becomes
        // "LRF_Import". In update mode the folder is not checked and may be empty.
        importWorker.RootFolderName = this.textBoxRecipeFolder.Text.TrimEnd(' ').TrimStart(' ');
        importWorker.Update = this.checkEditUpdate.Checked;
        // The start button stays disabled until a progress event with Terminated set arrives.
        this.buttonImportRecipes.Enabled = false;
        this.buttonCancelImport.Enabled = true;
        importWorker.Import();
    }

    /// <summary>
    /// Compares the three roles pairwise by reference and skips null roles, so unselected boxes
    /// never count as duplicates. For example, customer and colorant set at the same index give the
    /// same object and return true. Customer set with both others null gives false.
    /// </summary>
    private bool AreSomeCustomPropertiesIdentical()
    {
        if(importWorker.CustomerCustomPropertyType != null)
        {
            if (importWorker.CustomerCustomPropertyType == importWorker.ColorantSetCustomPropertyType ||
                importWorker.CustomerCustomPropertyType == importWorker.NumberCustomPropertyType ) return true;
        }
        if(importWorker.ColorantSetCustomPropertyType != null)
        {
            if (importWorker.ColorantSetCustomPropertyType == importWorker.NumberCustomPropertyType) return true;
        }
        return false;
    }

    private void buttonCancelImport_Click(object sender, System.EventArgs e)
    {
        // Only requests cancellation. The start button comes back when the worker reports
        // termination.
        importWorker.CancelAsync();
        this.buttonCancelImport.Enabled = false;
    }

    private void OnImportProgress(object sender, Selratia.DataImport.ImportProgressEventArgs eventArgs)
    {
        if (eventArgs.Append)
        {
            this.protocolControl.Append(eventArgs.Message);
        }
        else
        {
            // A non-appending message overwrites the most recent protocol line instead of adding a
            // new one.
            this.protocolControl.ReplaceLast(eventArgs.Message);
        }

        // The cancel button is not reset here; only the start button is re-enabled.
        if (eventArgs.Terminated)
            this.buttonImportRecipes.Enabled = true;
    }

    private void checkEditWeight_CheckedChanged(object sender, System.EventArgs e)
    {
        // Checking one unit box unchecks the other, but unchecking a box never checks the other,
        // so both can end up unchecked.
        if (this.checkEditWeight.Checked) this.checkEditVolume.Checked = false;
    }

    private void checkEditVolume_CheckedChanged(object sender, System.EventArgs e)
    {
        if (this.checkEditVolume.Checked) this.checkEditWeight.Checked = false;
    }

    private void buttonEditMappingTable_Click(object sender, System.EventArgs e)
    {
        System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

        openFileDialog.Filter = literals.GetLiteral("CSV_FILEMASK");
        openFileDialog.FilterIndex = 1;
        openFileDialog.RestoreDirectory = true;

        if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            // Stored on the worker in both modes; import mode does not require it.
            importWorker.MappingTable = openFileDialog.FileName;
            this.buttonEditMappingTable.Text = openFileDialog.FileName;
        }
    }

    private void checkEditImport_CheckedChanged(object sender, System.EventArgs e)
    {
        // Only the checked state is handled, so unchecking Import directly leaves both modes off.
        if (checkEditImport.Checked)
        {
            checkEditUpdate.Checked = false;
            buttonImportRecipes.Text = literals.GetLiteral("IMPORT_RECIPES");
            buttonCancelImport.Text = literals.GetLiteral("CANCEL_IMPORT");
            labelMappingTable.Text = literals.GetLiteral("MAPPING_TABLE_OPTIONAL") + " :";
            buttonEditSourceFile.Enabled = true;
            buttonEditImportTemplate.Enabled = true;
            checkEditVolume.Enabled = true;
            checkEditWeight.Enabled = true;
            // Replaces whatever folder text the user typed with this default.
            textBoxRecipeFolder.Text = "LRF_Import";

            // A combo box is enabled only if it has items, which keeps boxes disabled when no
            // custom properties were loaded.
            if (0 < numberCustomPropertyComboBoxEdit.Properties.Items.Count) NumberCustomPropertyEnabled(true);
            if (0 < customerCustomPropertyComboBoxEdit.Properties.Items.Count) CustomerCustomPropertyEnabled(true);
            if (0 < colorantSetCustomPropertyComboBoxEdit.Properties.Items.Count) ColorantSetCustomPropertyEnabled(true);
        }
    }

    private void checkEditUpdate_CheckedChanged(object sender, System.EventArgs e)
    {
        if (checkEditUpdate.Checked)
        {
            checkEditImport.Checked = false;
            buttonImportRecipes.Text = literals.GetLiteral("UPDATE_RECIPES");
            buttonCancelImport.Text = literals.GetLiteral("CANCEL_UPDATE");
            labelMappingTable.Text = literals.GetLiteral("MAPPING_TABLE") + " :";
            buttonEditSourceFile.Enabled = false;
            buttonEditImportTemplate.Enabled = false;
            checkEditVolume.Enabled = false;
            checkEditWeight.Enabled = false;
            // The folder is cleared, and update mode passes it to the worker without a non-empty
            // check.
            textBoxRecipeFolder.Text = "";

            NumberCustomPropertyEnabled(false);
            CustomerCustomPropertyEnabled(false);
            ColorantSetCustomPropertyEnabled(false);
        }
    }
    /// <summary>
    /// Each of these helpers toggles a label and its combo box together so the two never disagree.
    /// </summary>
    private void CustomerCustomPropertyEnabled(bool value)
    {
        customerCustomPropertyLabel.Enabled = value;
        customerCustomPropertyComboBoxEdit.Enabled = value;
    }

    private void ColorantSetCustomPropertyEnabled(bool value)
    {
        colorantSetCustomPropertyLabel.Enabled = value;
        colorantSetCustomPropertyComboBoxEdit.Enabled = value;
    }

    private void NumberCustomPropertyEnabled(bool value)
    {
        numberCustomPropertyLabel.Enabled = value;
        numberCustomPropertyComboBoxEdit.Enabled = value;
    }
}
