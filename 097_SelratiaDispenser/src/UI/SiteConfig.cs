/*
 * Edits the local site's dispenser choice and its recipe save options, backed by a
 * DispenserConfigSite created for each instance. The constructor builds the controls and loads the
 * stored values into the dispenser lookup, the save-mode radio group and the template combo. It
 * then reads the static ElementForFocusOnNextOpen to keep only the save settings tab, only the
 * local dispenser tab, or both. Because that setting is static, it applies to every SiteConfig
 * built after it is set. Pressing OK copies both tabs back into the site configuration and calls
 * SaveLocalSiteSetting.
 */
using Selratia.Biz.Datasets; 
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain;
using Constants = Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Dispenser.UI
{
    /// <summary>
    /// Dispenser Settings Form
    /// </summary>
    public class SiteConfig : DispenserConfigBase        
    {
        #region Definitions
        /// <summary>
        /// Source of every value loaded into the form and target of every value written back on OK.
        /// </summary>
        private readonly DispenserConfigSite _configSite;

        /// <summary>
        /// Chooses which tab pages the constructor keeps; the static backing field defaults to
        /// AllTabs.
        /// </summary>
        public enum FocusElementOnOpen
        {
            TabLocalDispenser = 0,
            TabSaveSetting = 1,
            AllTabs = 2

        }
        /// <summary>
        /// Defines the IMPORTANT tab of the form, when the form opens. Use it before show the form
        /// TabSaveSetting only will be displayed with one tab displayed
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public static FocusElementOnOpen ElementForFocusOnNextOpen
        {
            // Read only by the constructor, so a change affects forms created afterwards, not one
            // already open.
            get { return elementForFocusOnNextOpen; }
            set { elementForFocusOnNextOpen = value; }
        }


        public SiteConfig(IDataBrowser dataBrowser) : base(dataBrowser)
        {
            // Created before the initialization methods, which read the stored settings from it.
            _configSite = new DispenserConfigSite();
            
            InitializeComponent();

            // Runs after InitializeComponent because it fills controls that InitializeComponent
            // creates.
            LocalDispenserInitialization();
            OrderSettingsInitialization();            

            Ui.Message.DevExpressTranslation.LiteralsService.UntranslateLookUpEdits(this, lookUpEditDispenser);
            this.Icon = ImageLoader.Instance.GetTintingIcon();

            // Save-settings mode retitles the form and drops the dispenser tab, leaving a single
            // tab.
            if (ElementForFocusOnNextOpen == FocusElementOnOpen.TabSaveSetting)
            {
                //It is not a general configuration, it is a order configuration
                this.Text = Literals.Instance.GetLiteral("PRODUCTION_RECIPE_SAVE_OPTIONS");

                tabPanel.SelectedTabPage = tabSaveSettings;
                tabLocalDispenser.Enabled = false;
                tabPanel.TabPages.Remove(tabLocalDispenser);
            }
            else if (ElementForFocusOnNextOpen == FocusElementOnOpen.TabLocalDispenser)
            {                
                // Dispenser mode is the reverse: it retitles the form and drops the save settings
                // tab.
                this.Text = Literals.Instance.GetLiteral("SELECT_DISPENSER");

                tabSaveSettings.Enabled = false;
                tabPanel.SelectedTabPage = tabLocalDispenser;
                tabPanel.TabPages.Remove(tabSaveSettings);
            }
            else
            {                
                // AllTabs, or any other value, keeps both tabs enabled with save settings
                // selected.
                tabPanel.SelectedTabPage = tabSaveSettings;
                tabSaveSettings.Enabled = true;
                tabLocalDispenser.Enabled = true;
            }
        }

        private void LocalDispenserInitialization()
        {
            // The lookup lists dispenser rows by DispenserName and stores their Dispenser_OID as
            // its value. With the columns cleared and the header hidden, only the name column
            // shows.
            lookUpEditDispenser.Properties.DataSource = _configSite.Dispenser;
            lookUpEditDispenser.Properties.DisplayMember = "DispenserName";
            lookUpEditDispenser.Properties.ValueMember = "Dispenser_OID";            
            lookUpEditDispenser.Properties.Columns.Clear();
            lookUpEditDispenser.Properties.ShowHeader = false;
            lookUpEditDispenser.Properties.Columns.Add(new LookUpColumnInfo("DispenserName"));
            // Preselects the stored dispenser by matching its id against ValueMember.
            lookUpEditDispenser.EditValue = _configSite.DispenserSiteConfig.Dispenser_OID;
        }

        private void LocalDispenserCollectData()
        {
            // With no dispenser selected the stored dispenser is kept, because the unboxing cast
            // fails on a null EditValue.
            if (lookUpEditDispenser.EditValue is Guid)
            {
                _configSite.DispenserSiteConfig.Dispenser_OID = (Guid)lookUpEditDispenser.EditValue;
                _configSite.DispenserSiteConfig.DispenserName = lookUpEditDispenser.Text;
            }
            // Written on every OK, whatever the selection: the site is marked as connected to this
            // PC and its name is set empty.
            _configSite.DispenserSiteConfig.IsConnectedToThisPC = true;
            _configSite.DispenserSiteConfig.SiteName = "";
        }

        private void OrderSettingsInitialization()
        {
            // A null stored mode falls back to NO_SAVE. The value is set as a boxed int because
            // both the change handler and OrderSettingsCollectData unbox EditValue.
            radioGroupAutoSaveMode.EditValue = _configSite.DispenserSiteParameters.IsRecipeSaveModeNull() ? (int)Constants.TINTING_RECIPE_SAVE_MODE.NO_SAVE : (int)_configSite.DispenserSiteParameters.RecipeSaveMode;           
            // Called directly, so the template combo's enabled state matches the loaded mode
            // whether or not the assignment raised the event.
            radioGroupAutoSaveMode_SelectedIndexChanged(null, null);

            // Only a non-null, non-empty stored template is shown; otherwise the combo keeps its
            // initial value.
            if (!_configSite.DispenserSiteParameters.IsAutoSaveTemplateNull() && _configSite.DispenserSiteParameters.AutoSaveTemplate.Length > 0)
                comboBoxEditSaveTemplate.EditValue = _configSite.DispenserSiteParameters.AutoSaveTemplate;            
        }

        private void OrderSettingsCollectData()        
        {            
            // Unboxes EditValue as int, which works only while the radio group holds an int value.
            _configSite.DispenserSiteParameters.RecipeSaveMode = (int)radioGroupAutoSaveMode.EditValue;            
            _configSite.DispenserSiteParameters.AutoSaveTemplate = (string)comboBoxEditSaveTemplate.EditValue;
        }
        #endregion

        /// <summary>
        /// Order auto save mode changed event.
        /// </summary>        
        private void radioGroupAutoSaveMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The template can be chosen only in AUTO mode; for example, NO_SAVE disables the
            // combo. Runs at load and on every selection change.
            comboBoxEditSaveTemplate.Enabled = (Constants.TINTING_RECIPE_SAVE_MODE)radioGroupAutoSaveMode.EditValue == Constants.TINTING_RECIPE_SAVE_MODE.AUTO;
        }

        /// <summary>
        /// Both tabs are collected before saving, even one removed from view, whose controls still
        /// hold what initialization loaded into them.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            LocalDispenserCollectData();
            OrderSettingsCollectData();
            _configSite.SaveLocalSiteSetting();
        }

        #region Windows Form Designer generated code
        private DevExpress.XtraTab.XtraTabControl tabPanel;
        private DevExpress.XtraTab.XtraTabPage tabSaveSettings;
        private DevExpress.XtraTab.XtraTabPage tabLocalDispenser;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.LabelControl lblLocalDispenser;
        private DevExpress.XtraEditors.LookUpEdit lookUpEditDispenser;
        private DevExpress.XtraEditors.GroupControl groupControlRecipeSaveMode;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSaveTemplate;
        private DevExpress.XtraEditors.LabelControl label1;
        internal DevExpress.XtraEditors.RadioGroup radioGroupAutoSaveMode;       
        #endregion

        private IContainer components = null;
        /// <summary>
        /// Static, so the choice lasts across instances until it is reassigned.
        /// </summary>
        private static FocusElementOnOpen elementForFocusOnNextOpen = FocusElementOnOpen.AllTabs;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// buttonOk and buttonCancel are not created here; only buttonOk gets a handler, so
        /// cancelling collects and saves nothing.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiteConfig));
            tabPanel = new XtraTabControl();
            tabSaveSettings = new XtraTabPage();
            groupControlRecipeSaveMode = new GroupControl();
            comboBoxEditSaveTemplate = new ComboBoxEdit();
            label1 = new LabelControl();
            radioGroupAutoSaveMode = new RadioGroup();
            tabLocalDispenser = new XtraTabPage();
            panelControl2 = new PanelControl();
            lookUpEditDispenser = new LookUpEdit();
            lblLocalDispenser = new LabelControl();
            ((ISupportInitialize)tabPanel).BeginInit();
            tabPanel.SuspendLayout();
            tabSaveSettings.SuspendLayout();
            ((ISupportInitialize)groupControlRecipeSaveMode).BeginInit();
            groupControlRecipeSaveMode.SuspendLayout();
            ((ISupportInitialize)comboBoxEditSaveTemplate.Properties).BeginInit();
            ((ISupportInitialize)radioGroupAutoSaveMode.Properties).BeginInit();
            tabLocalDispenser.SuspendLayout();
            ((ISupportInitialize)panelControl2).BeginInit();
            panelControl2.SuspendLayout();
            ((ISupportInitialize)lookUpEditDispenser.Properties).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            buttonOk.Appearance.Font = (Font)resources.GetObject("buttonOk.Appearance.Font");
            buttonOk.Appearance.Options.UseFont = true;
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.Appearance.Font = (Font)resources.GetObject("buttonCancel.Appearance.Font");
            buttonCancel.Appearance.Options.UseFont = true;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            // 
            // tabPanel
            // 
            resources.ApplyResources(tabPanel, "tabPanel");
            tabPanel.Name = "tabPanel";
            tabPanel.SelectedTabPage = tabSaveSettings;
            tabPanel.TabPages.AddRange(new XtraTabPage[] { tabLocalDispenser, tabSaveSettings });
            // 
            // tabSaveSettings
            // 
            tabSaveSettings.Controls.Add(groupControlRecipeSaveMode);
            tabSaveSettings.Name = "tabSaveSettings";
            resources.ApplyResources(tabSaveSettings, "tabSaveSettings");
            // 
            // groupControlRecipeSaveMode
            // 
            resources.ApplyResources(groupControlRecipeSaveMode, "groupControlRecipeSaveMode");
            groupControlRecipeSaveMode.Controls.Add(comboBoxEditSaveTemplate);
            groupControlRecipeSaveMode.Controls.Add(label1);
            groupControlRecipeSaveMode.Controls.Add(radioGroupAutoSaveMode);
            groupControlRecipeSaveMode.Name = "groupControlRecipeSaveMode";
            // 
            // comboBoxEditSaveTemplate
            // 
            resources.ApplyResources(comboBoxEditSaveTemplate, "comboBoxEditSaveTemplate");
            comboBoxEditSaveTemplate.Name = "comboBoxEditSaveTemplate";
            comboBoxEditSaveTemplate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxEditSaveTemplate.Properties.Buttons")) });
            comboBoxEditSaveTemplate.Properties.Items.AddRange(new object[] { resources.GetString("comboBoxEditSaveTemplate.Properties.Items"), resources.GetString("comboBoxEditSaveTemplate.Properties.Items1"), resources.GetString("comboBoxEditSaveTemplate.Properties.Items2"), resources.GetString("comboBoxEditSaveTemplate.Properties.Items3") });
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // radioGroupAutoSaveMode
            // 
            resources.ApplyResources(radioGroupAutoSaveMode, "radioGroupAutoSaveMode");
            radioGroupAutoSaveMode.Name = "radioGroupAutoSaveMode";
            radioGroupAutoSaveMode.Properties.Appearance.BackColor = (Color)resources.GetObject("radioGroupAutoSaveMode.Properties.Appearance.BackColor");
            radioGroupAutoSaveMode.Properties.Appearance.Options.UseBackColor = true;
            radioGroupAutoSaveMode.Properties.BorderStyle = BorderStyles.NoBorder;
            radioGroupAutoSaveMode.Properties.Items.AddRange(new RadioGroupItem[] {
            new RadioGroupItem(resources.GetObject("radioGroupAutoSaveMode.Properties.Items"), resources.GetString("radioGroupAutoSaveMode.Properties.Items1")),
            new RadioGroupItem(resources.GetObject("radioGroupAutoSaveMode.Properties.Items2"), resources.GetString("radioGroupAutoSaveMode.Properties.Items3")),
            new RadioGroupItem(resources.GetObject("radioGroupAutoSaveMode.Properties.Items4"), resources.GetString("radioGroupAutoSaveMode.Properties.Items5"))});
            radioGroupAutoSaveMode.SelectedIndexChanged += new EventHandler(radioGroupAutoSaveMode_SelectedIndexChanged);
            // 
            // tabLocalDispenser
            // 
            tabLocalDispenser.Controls.Add(panelControl2);
            tabLocalDispenser.Name = "tabLocalDispenser";
            resources.ApplyResources(tabLocalDispenser, "tabLocalDispenser");
            // 
            // panelControl2
            // 
            panelControl2.BorderStyle = BorderStyles.NoBorder;
            panelControl2.Controls.Add(lookUpEditDispenser);
            panelControl2.Controls.Add(lblLocalDispenser);
            resources.ApplyResources(panelControl2, "panelControl2");
            panelControl2.Name = "panelControl2";
            // 
            // lookUpEditDispenser
            // 
            resources.ApplyResources(lookUpEditDispenser, "lookUpEditDispenser");
            lookUpEditDispenser.Name = "lookUpEditDispenser";
            lookUpEditDispenser.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("lookUpEditDispenser.Properties.Buttons")) });
            // 
            // lblLocalDispenser
            // 
            lblLocalDispenser.Appearance.Font = (Font)resources.GetObject("lblLocalDispenser.Appearance.Font");
            resources.ApplyResources(lblLocalDispenser, "lblLocalDispenser");
            lblLocalDispenser.Name = "lblLocalDispenser";
            // 
            // SiteConfig
            // 
            Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabPanel);
            Name = "SiteConfig";
            Controls.SetChildIndex(tabPanel, 0);
            Controls.SetChildIndex(buttonOk, 0);
            Controls.SetChildIndex(buttonCancel, 0);
            ((ISupportInitialize)tabPanel).EndInit();
            tabPanel.ResumeLayout(false);
            tabSaveSettings.ResumeLayout(false);
            ((ISupportInitialize)groupControlRecipeSaveMode).EndInit();
            groupControlRecipeSaveMode.ResumeLayout(false);
            groupControlRecipeSaveMode.PerformLayout();
            ((ISupportInitialize)comboBoxEditSaveTemplate.Properties).EndInit();
            ((ISupportInitialize)radioGroupAutoSaveMode.Properties).EndInit();
            tabLocalDispenser.ResumeLayout(false);
            ((ISupportInitialize)panelControl2).EndInit();
            panelControl2.ResumeLayout(false);
            panelControl2.PerformLayout();
            ((ISupportInitialize)lookUpEditDispenser.Properties).EndInit();
            ResumeLayout(false);

        }
    }
}

namespace Selratia.Dispenser
{
    /// <summary>
    /// All is 0, so a default-initialized value selects all machines; OnlyLocal and OnlyConnected
    /// take 1 and 2.
    /// </summary>
    public enum MachineListFilter
    {
        /// <summary>
        /// all by default
        /// </summary>
        All = 0, 
        OnlyLocal, 
        OnlyConnected
    }
}
