/*
 * A modal dialog for saving a recipe. The user picks a folder in an embedded data browser, types a
 * name, fills in custom properties and, when enabled, the copy adjustments: type, pigment factor,
 * amount and whether to open the editor. The caller sets CustomProperties, RecipeName and
 * RecipeCopyAdjustmentsVisible before showing the form, because Load reads them. Save validates
 * the properties and compares the name, ignoring case, with the results listed for the selected
 * folder. On a clash it offers to replace, which deletes the old row, and then closes with OK. The
 * caller then reads RecipeName, FolderOID and the adjustment getters; the adjustment getters
 * return defaults while their fields are hidden.
 */
using System;
using Selratia.Domain.Abstractions.Factory;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Selratia.Biz.Datasets;
using Selratia.Controls;
using Selratia.Domain.Constants;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Images;
using Selratia.Ui.Message.Windows;
using Selratia.BusinessObject;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors.Repository;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Controls.UI;
using DevExpress.XtraEditors.DXErrorProvider;
using Selratia.Permissions;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.SelectionForms
{
    public class SaveRecipeForm : RootForm2
    {
        /// <summary>
        /// When null, Load hides the custom properties control.
        /// </summary>
        private PropertiesBO customProperties;
        /// <summary>
        /// Seeded into the name box on Load. Save overwrites it with the box's value even if the
        /// save is then refused.
        /// </summary>
        private string recipeName;
        /// <summary>
        /// Set only on the two paths where Save closes the dialog with OK.
        /// </summary>
        private Guid folderOID;
        private RequiredFieldValidator requiredFieldRecipeName;
        /// <summary>
        /// Backing flag for the optional copy-adjustment fields; false unless the caller sets the
        /// property.
        /// </summary>
        private bool recipeCopyAdjustmentsVisible;
        private CtrlDataBrowser ctrlDataBrowser;
        private SimpleButton simpleButtonSave;
        private SimpleButton simpleButtonCancel;
        private TextEdit textEditRecipeName;
        private LabelControl labelName;
        private SplitContainerControl splitContainerControlSaveRecipe;
        private CustomPropertiesControl customPropertiesControl;
        private LabelControl labelPleazFolderNRecipe;
        private RecipeTypeSelectionControl recipeTypeSelectionControl;
        private TextEdit textEditPigmentFactor;
        private LabelControl labelPigmentFactor;
        private TextEdit textEditAmount;
        private LabelControl labelAmount;
        private CheckEdit checkEditOpenEditor;

        public SaveRecipeForm()
        {
            InitializeComponent();
            ImageLoader imageLoader = ImageLoader.Instance;
            Icon = imageLoader.GetRecipeIcon();
        }

        /// <summary>
        /// Copies the caller's settings into the controls before the form first appears.
        /// </summary>
        private void SaveRecipeForm_Load(object sender, EventArgs e)
        {
            // Reading the property runs its getter, which re-applies the stored flag to the
            // visibility of the six adjustment controls.
            bool visible = RecipeCopyAdjustmentsVisible;

            if (this.customProperties == null)
            {
                this.customPropertiesControl.Visible = false;
            }
            else
            {
                this.customPropertiesControl.Visible = true;
                // The properties object is assigned before PropagateData so the control works on
                // the caller's object.
                customPropertiesControl.PropertiesBO = this.customProperties;
                customPropertiesControl.ValidatePrivateProperties = true;
                customPropertiesControl.PropagateData();
            }

            this.textEditRecipeName.Text = this.recipeName;
            // The name box may not take focus before the form is visible, so Shown sets it again.
            this.textEditRecipeName.Focus();
        }

        private void SaveRecipeForm_Shown(object sender, EventArgs e)
        {
            this.textEditRecipeName.Focus();
        }

        /// <summary>
        /// Checks run in this order: property collection, mandatory properties, non-empty name,
        /// folder selection, name clash. Any failure leaves the dialog open.
        /// </summary>
        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            // If collecting fails, Save just returns and shows no message of its own.
            if (!this.customPropertiesControl.CollectData())
                return;

            // Missing field names are joined with commas, e.g. "Color" and "Batch" become
            // "Color,Batch" after the trailing comma is trimmed.
            if (this.customPropertiesControl.NotProvidedMandatoryFields.Count > 0)
            {
                String strNotProvidedProperties = "";
                foreach (string s in this.customPropertiesControl.NotProvidedMandatoryFields)
                {
                    strNotProvidedProperties += s + ",";
                }
                strNotProvidedProperties = strNotProvidedProperties.TrimEnd(',');

                MessageBoxHelper.Instance.Warning(LiteralsResx.ProvideMandatoryProperties + strNotProvidedProperties);
                return;
            }

            this.recipeName = (string)this.textEditRecipeName.EditValue;

            ResultDS.ResultRow replaceResult = null;
            // A null or empty name does nothing: no warning, and the dialog stays open.
            if (this.recipeName != null && this.recipeName != "")
            {
                // Only a folder row is a valid target; any other tree selection gets a warning.
                if (this.ctrlDataBrowser.SelectedTreeItem is FolderDS.FolderRow)
                {
                    FolderDS.FolderRow folder = (FolderDS.FolderRow)this.ctrlDataBrowser.SelectedTreeItem;

                    bool allowSave = true;
                    // The name check only sees rows the grid is bound to through a DataView over a
                    // ResultBO. With any other data source, allowSave stays true and no check is
                    // made.
                    GridView gridView = (GridView)this.ctrlDataBrowser.gridDb.DefaultView;
                    if (gridView.DataSource is DataView)
                    {
                        DataView dataView = (DataView)gridView.DataSource;
                        if (dataView.Table.DataSet is ResultBO)
                        {
                            ResultBO resultBO = (ResultBO)dataView.Table.DataSet;
                            // The loop does not stop at a match, so with several matches
                            // replaceResult ends up as the last one.
                            foreach (ResultDS.ResultRow result in resultBO.Result)
                            {
                                if (!result.IsNameNull() &&
                                    string.Equals(result.Name, this.recipeName, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    allowSave = false;
                                    replaceResult = result;
                                }
                            }
                        }
                    }
                    if (allowSave)
                    {
                        this.folderOID = folder.Folder_OID;
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        if (MessageBoxHelper.Instance.YesNoQuestion("REPLACE_RECIPE_QUESTION") == DialogResult.Yes)
                        {
                            // Delete permission is checked only after the user agrees to replace,
                            // and a refusal keeps the dialog open.
                            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeDelete) == false)
                            {
                                MessageBoxHelper.Instance.Warning("USER_HAS_NO_DELETE_PERMISSION");
                                return;
                            }
                            CommandResultDelete commandResultDelete = new CommandResultDelete("CmdDeleteRecipe");
                            // The row is copied into a new ResultDS so the command receives a
                            // dataset holding just that result.
                            ResultDS ds = new ResultDS();
                            ds.Result.ImportRow(replaceResult);
                            // The callback answers Yes to every question the command asks, so the
                            // delete runs without a further prompt.
                            commandResultDelete.Execute(ds, delegate (string s)
                            {
                                return DialogResult.Yes;
                            });
                            this.folderOID = folder.Folder_OID;
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                    }
                }
                else
                {
                    MessageBoxHelper.Instance.Warning("SELECT_A_RECIPE_FOLDER");
                }
            }
        }

        /// <summary>
        /// Closes with Cancel. FolderOID keeps its previous value.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Must be assigned before the form loads; assigning it later does not update the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertiesBO CustomProperties
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.customProperties;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.customProperties = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RecipeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.recipeName;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.recipeName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid FolderOID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.folderOID;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.folderOID = value;
            }
        }

        #region "NEW Recipe fields"

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RecipeCopyAdjustmentsVisible
        {
            // Shows or hides the six adjustment controls and moves the custom properties control
            // below them. The offset is its Y coordinate and the height fills the rest of Panel2,
            // e.g. a 300-pixel panel gives 148 when shown (offset 152) and 255 when hidden (offset
            // 45).
            set
            {
                this.recipeCopyAdjustmentsVisible = value;
                this.recipeTypeSelectionControl.Visible = this.recipeCopyAdjustmentsVisible;
                this.textEditPigmentFactor.Visible = this.recipeCopyAdjustmentsVisible;
                this.labelPigmentFactor.Visible = this.recipeCopyAdjustmentsVisible;
                this.labelAmount.Visible = this.recipeCopyAdjustmentsVisible;
                this.textEditAmount.Visible = this.recipeCopyAdjustmentsVisible;
                this.checkEditOpenEditor.Visible = this.recipeCopyAdjustmentsVisible;

                if (this.recipeCopyAdjustmentsVisible)
                {
                    int customPropertyControlHorizontalOffset = 152;
                    customPropertiesControl.Location = new System.Drawing.Point(0, customPropertyControlHorizontalOffset);
                    this.customPropertiesControl.Height = this.splitContainerControlSaveRecipe.Panel2.Height - customPropertyControlHorizontalOffset;
                }
                else
                {
                    int customPropertyControlHorizontalOffset = 45;
                    customPropertiesControl.Location = new System.Drawing.Point(0, customPropertyControlHorizontalOffset);
                    this.customPropertiesControl.Height = this.splitContainerControlSaveRecipe.Panel2.Height - customPropertyControlHorizontalOffset;
                }
            }
            // Besides returning the flag, this re-syncs the adjustment controls' visibility with
            // it.
            get
            {
                this.recipeTypeSelectionControl.Visible = this.recipeCopyAdjustmentsVisible;
                this.textEditPigmentFactor.Visible = this.recipeCopyAdjustmentsVisible;
                this.labelPigmentFactor.Visible = this.recipeCopyAdjustmentsVisible;
                this.labelAmount.Visible = this.recipeCopyAdjustmentsVisible;
                this.textEditAmount.Visible = this.recipeCopyAdjustmentsVisible;
                this.checkEditOpenEditor.Visible = this.recipeCopyAdjustmentsVisible;
                return this.recipeCopyAdjustmentsVisible;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RECIPE_TYPE RecipeType
        {
            set
            {
                this.recipeTypeSelectionControl.RecipeType = value;
            }
            get
            {
                // Returns UNKNOWN (no type) whenever the optional fields are hidden, whatever the selector
                // holds.
                if (RecipeCopyAdjustmentsVisible)
                {
                    return this.recipeTypeSelectionControl.RecipeType;
                }
                return RECIPE_TYPE.UNKNOWN;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double PigmentFactor
        {
            // Written with the current culture's number format, which the getter's parse also
            // uses.
            set
            {
                this.textEditPigmentFactor.Text = value.ToString();
            }
            get
            {
                // While hidden the result is 1. When visible, text that does not parse gives 0,
                // because TryParse sets its output to 0 on failure; e.g. "abc" gives 0 and "1.5"
                // gives 1.5 in a culture with a dot separator.
                double value = 1;
                if (RecipeCopyAdjustmentsVisible)
                {
                    double.TryParse(this.textEditPigmentFactor.Text, out value);
                    return value;
                }
                return value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Amount
        {
            set
            {
                this.textEditAmount.Text = value.ToString();
            }
            get
            {
                // Same rules as PigmentFactor: 1 while hidden, 0 for unparseable text.
                double value = 1;
                if (RecipeCopyAdjustmentsVisible)
                {
                    double.TryParse(this.textEditAmount.Text, out value);
                    return value;
                }
                return value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool OpenEditorAfterSave
        {
            set
            {
                this.checkEditOpenEditor.Checked = value;
            }
            get
            {
                // Always false while the adjustment fields are hidden, whatever the check box
                // holds.
                return RecipeCopyAdjustmentsVisible && checkEditOpenEditor.Checked;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout and captions come from the form's resources. Save is the AcceptButton, so Enter
        /// runs the Save handler with all its checks. Cancel is both CancelButton and wired to the
        /// Cancel handler, so Esc closes with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveRecipeForm));
            this.splitContainerControlSaveRecipe = new DevExpress.XtraEditors.SplitContainerControl();
            this.checkEditOpenEditor = new DevExpress.XtraEditors.CheckEdit();
            this.textEditAmount = new DevExpress.XtraEditors.TextEdit();
            this.labelAmount = new DevExpress.XtraEditors.LabelControl();
            this.textEditPigmentFactor = new DevExpress.XtraEditors.TextEdit();
            this.labelPigmentFactor = new DevExpress.XtraEditors.LabelControl();
            this.recipeTypeSelectionControl = new Selratia.Controls.RecipeTypeSelectionControl();
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            this.textEditRecipeName = new DevExpress.XtraEditors.TextEdit();
            this.customPropertiesControl = new Selratia.Controls.UI.CustomPropertiesControl();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.requiredFieldRecipeName = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.labelPleazFolderNRecipe = new DevExpress.XtraEditors.LabelControl();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlSaveRecipe)).BeginInit();
            this.splitContainerControlSaveRecipe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOpenEditor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentFactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRecipeName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldRecipeName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControlSaveRecipe
            // 
            resources.ApplyResources(this.splitContainerControlSaveRecipe, "splitContainerControlSaveRecipe");
            this.splitContainerControlSaveRecipe.Horizontal = false;
            this.splitContainerControlSaveRecipe.Name = "splitContainerControlSaveRecipe";
            this.splitContainerControlSaveRecipe.Panel1.Controls.Add(this.ctrlDataBrowser);
            this.splitContainerControlSaveRecipe.Panel1.MinSize = 100;
            this.splitContainerControlSaveRecipe.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.customPropertiesControl);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.checkEditOpenEditor);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.textEditAmount);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.labelAmount);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.textEditPigmentFactor);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.labelPigmentFactor);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.recipeTypeSelectionControl);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.labelName);
            this.splitContainerControlSaveRecipe.Panel2.Controls.Add(this.textEditRecipeName);
            this.splitContainerControlSaveRecipe.Panel2.MinSize = 150;
            this.splitContainerControlSaveRecipe.SplitterPosition = 250;
            // 
            // checkEditOpenEditor
            // 
            resources.ApplyResources(this.checkEditOpenEditor, "checkEditOpenEditor");
            this.checkEditOpenEditor.Name = "checkEditOpenEditor";
            this.checkEditOpenEditor.Properties.Caption = resources.GetString("checkEditOpenEditor.Properties.Caption");
            // 
            // textEditAmount
            // 
            resources.ApplyResources(this.textEditAmount, "textEditAmount");
            this.textEditAmount.Name = "textEditAmount";
            this.textEditAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // labelAmount
            // 
            resources.ApplyResources(this.labelAmount, "labelAmount");
            this.labelAmount.Name = "labelAmount";
            // 
            // textEditPigmentFactor
            // 
            resources.ApplyResources(this.textEditPigmentFactor, "textEditPigmentFactor");
            this.textEditPigmentFactor.Name = "textEditPigmentFactor";
            this.textEditPigmentFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditPigmentFactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // labelPigmentFactor
            // 
            this.labelPigmentFactor.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelPigmentFactor.Appearance.Font")));
            resources.ApplyResources(this.labelPigmentFactor, "labelPigmentFactor");
            this.labelPigmentFactor.Name = "labelPigmentFactor";
            // 
            // recipeTypeSelectionControl
            // 
            resources.ApplyResources(this.recipeTypeSelectionControl, "recipeTypeSelectionControl");
            this.recipeTypeSelectionControl.Name = "recipeTypeSelectionControl";
            // 
            // labelName
            // 
            this.labelName.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelName.Appearance.Font")));
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textEditRecipeName
            // 
            resources.ApplyResources(this.textEditRecipeName, "textEditRecipeName");
            this.textEditRecipeName.Name = "textEditRecipeName";
            // 
            // customPropertiesControl
            // 
            resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
            this.customPropertiesControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.customPropertiesControl.Name = "customPropertiesControl";
            // 
            // simpleButtonSave
            // 
            resources.ApplyResources(this.simpleButtonSave, "simpleButtonSave");
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // requiredFieldRecipeName
            // 
            this.requiredFieldRecipeName.ControlToValidate = this.textEditRecipeName;
            this.requiredFieldRecipeName.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldRecipeName.Icon")));
            // 
            // labelPleazFolderNRecipe
            // 
            resources.ApplyResources(this.labelPleazFolderNRecipe, "labelPleazFolderNRecipe");
            this.labelPleazFolderNRecipe.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelPleazFolderNRecipe.Appearance.Font")));
            this.labelPleazFolderNRecipe.Name = "labelPleazFolderNRecipe";
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseRecipe = true;
            this.ctrlDataBrowser.BrowseSpectrometer = true;
            this.ctrlDataBrowser.DefaultActiveFilterString = "";
            this.ctrlDataBrowser.EnableLastItemSelection = true;
            this.ctrlDataBrowser.FolderToSelect = null;
            this.ctrlDataBrowser.MultiSelect = true;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.WhereIsFocus = CtrlDataBrowser.WhereIsFocusEnum.FocusUnknown;
            // 
            // SaveRecipeForm
            // 
            this.AcceptButton = this.simpleButtonSave;
            this.CancelButton = this.simpleButtonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelPleazFolderNRecipe);
            this.Controls.Add(this.splitContainerControlSaveRecipe);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonSave);
            this.MaximizeBox = false;
            this.Name = "SaveRecipeForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SaveRecipeForm_Load);
            this.Shown += new System.EventHandler(this.SaveRecipeForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlSaveRecipe)).EndInit();
            this.splitContainerControlSaveRecipe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOpenEditor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentFactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRecipeName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldRecipeName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
