/*
 * Modal can picker built around an injected IDataBrowser, which is docked into the form while it
 * is open and limited to can folders on load. In normal mode, OK needs a selected can and returns
 * its row, id and name. In save-as mode, entered through TemporaryCan, OK needs only a folder and
 * returns the temporary can's id with the name typed into the text box. Two check boxes narrow the
 * browser list through a filter string built from the colorant set name and the optional binder
 * id. Users without the matching-options permission get both filters forced on and hidden. Discard
 * clears every result and closes with Abort.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using System;
using System.ComponentModel;
using System.Security.Claims;
using System.Windows.Forms;

namespace Selratia.Dispenser.UI
{
    public class CanSelector : RootForm2
    {
        private Guid folderGuid;
        private string folderName;
        private Guid canGuid;
        private string canName;
        /// <summary>
        /// Result row, set by ChooseResult only in normal mode; null after Discard or a failed
        /// choice.
        /// </summary>
        private Biz.Datasets.TintingDS.CanDataRow canDataRow;
        /// <summary>
        /// Can being saved in save-as mode, supplied through TemporaryCan; its id becomes the
        /// result id.
        /// </summary>
        private Biz.Datasets.TintingDS.CanDataRow temporaryCan;
        /// <summary>
        /// Backing field for InSaveAsMode; write it through the property so the window title
        /// follows.
        /// </summary>
        private bool inSaveAsMode;
        private readonly IDataBrowser dataBrowser;
        /// <summary>
        /// When null, the binder clause is left out of the filter whatever the binder check box
        /// shows.
        /// </summary>
        private readonly Guid? binderOid;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonDiscard;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private System.Windows.Forms.CheckBox cbLimitForColorantSet;
        private System.Windows.Forms.CheckBox checkBoxBinder;
        private System.Windows.Forms.Label labelCanName;
        private DevExpress.XtraEditors.PanelControl panelBrowser;
        private System.Windows.Forms.TextBox textBoxCanName;

        /// <summary>
        /// Resolves the current user state through the service locator and checks its principal for
        /// the permission that lets users toggle the matching filters.
        /// </summary>
        private static bool HasTintingChangeCansMatchingOptionsAllowedPermission()
        {
            ClaimsPrincipal p = ObjectFactory.Create<IUserState>().Principal;
            return p.HasColibriPermission(Permission.TintingChangeCansMatchingOptionsAllowed);
        }

        /// <summary>
        /// Filled by ChooseResult from the selected tree folder, and it stays set even when
        /// ChooseResult then fails for lack of a selected can.
        /// </summary>
        public string FolderName
        {
            get
            {
                return folderName;
            }

            private set
            {
                folderName = value;
            }
        }

        public Guid FolderGuid
        {
            get
            {
                return folderGuid;
            }

            private set
            {
                folderGuid = value;
            }
        }

        /// <summary>
        /// Set from the chosen can in normal mode, or from the temporary can in save-as mode;
        /// Guid.Empty after Discard.
        /// </summary>
        public Guid CanGuid
        {
            get
            {
                return canGuid;
            }
        }

        public string CanName
        {
            get
            {
                return canName;
            }
        }

        /// <summary>
        /// Passing null only clears the result row. A row switches the dialog into save-as mode and
        /// turns off the browser's last-item selection. It then opens the can's folder when the can
        /// has one, selects the can itself and shows the name box, prefilled when the name isn't
        /// null.
        /// </summary>
        public void TemporaryCan(TintingDS.CanDataRow tempCan)
        {
            this.temporaryCan = tempCan;

            if (this.temporaryCan == null)
            {
                this.canDataRow = null;
            }
            else
            {
                this.InSaveAsMode = true;
                this.dataBrowser.EnableLastItemSelection = false;

                if (this.temporaryCan.FolderOID_noNullProblems != Guid.Empty)
                {
                    this.dataBrowser.SelectFolderInTree(FolderType.Can, this.temporaryCan.FolderOID_noNullProblems);
                }

                this.dataBrowser.SelectCanItem(this.temporaryCan.CanData_OID);

                this.labelCanName.Visible = true;
                this.textBoxCanName.Visible = true;

                if (!this.temporaryCan.IsNameNull())
                {
                    this.textBoxCanName.Text = this.temporaryCan.Name;
                }
            }
        }

        public TintingDS.CanDataRow CanDataRow
        {
            get
            {
                return canDataRow;
            }
        }

        /// <summary>
        /// The setter acts only on a real change and retitles the window from the literal key for
        /// that mode.
        /// </summary>
        private bool InSaveAsMode
        {
            get
            {
                return inSaveAsMode;
            }
            set
            {
                if (value != inSaveAsMode)
                {
                    inSaveAsMode = value;

                    if (inSaveAsMode)
                    {
                        string literal = Literals.Instance.GetLiteral("SELECT_CAN_FOLDER");

                        this.Text = literal;
                    }
                    else
                    {
                        string literal = Literals.Instance.GetLiteral("SELECT_CAN_FOR_SAVE");

                        this.Text = literal;
                    }
                }
            }
        }

        /// <summary>
        /// An empty string means no colorant set restriction; the CanColorantSetName setter never
        /// stores null here.
        /// </summary>
        string canColorantSetName = "";
        /// <summary>
        /// Base caption of the colorant set check box, to which the set name is appended; the
        /// setter replaces it with the designer caption the first time it runs.
        /// </summary>
        string cbLimitForColorantSetOriginalText = "consider only matching Colorant Set: "; //fallback default English ;-)

        /// <summary>
        /// Without a colorant set name, the two filter check boxes keep their designer state until
        /// Load applies the permission rule.
        /// </summary>
        public CanSelector(IDataBrowser dataBrowser)
        {
            this.dataBrowser = dataBrowser;
            InitializeComponent();

            if (dataBrowser != null)
            {
                // Only a UserControl browser is shown in the panel; the double-click hook is
                // attached either way.
                UserControl ctrl = dataBrowser as UserControl;

                if (ctrl != null)
                {
                    ctrl.Dock = DockStyle.Fill;
                    this.panelBrowser.Controls.Add(ctrl);
                }

                dataBrowser.DoubleClickItem += dataBrowser_DoubleClickItem;
            }

            FormClosing += CanSelector_Closed;
        }

        /// <summary>
        /// The binder id is stored before InitializeComponent. CanColorantSetName is set only after
        /// it, because that setter reads and changes the check boxes and pushes a filter into the
        /// browser.
        /// </summary>
        public CanSelector(IDataBrowser dataBrowser, string canColorantSetName, Guid? binderOid, string binderName)
        {
            this.dataBrowser = dataBrowser;
            this.binderOid = binderOid;
            InitializeComponent();

            if (!string.IsNullOrEmpty(binderName))
            {
                this.checkBoxBinder.Text += binderName;
            }

            this.CanColorantSetName = canColorantSetName;

            if (dataBrowser != null)
            {
                UserControl ctrl = dataBrowser as UserControl;

                if (ctrl != null)
                {
                    ctrl.Dock = DockStyle.Fill;
                    this.panelBrowser.Controls.Add(ctrl);
                }

                dataBrowser.DoubleClickItem += dataBrowser_DoubleClickItem;
            }

            FormClosing += CanSelector_Closed;
        }

        private void CanSelector_Closed(object sender, EventArgs e)
        {
            // Unhooks itself so the cleanup runs only once per form.
            FormClosing -= CanSelector_Closed;

            if (dataBrowser != null)
            {
                UserControl ctrl = dataBrowser as UserControl;
                dataBrowser.DoubleClickItem -= dataBrowser_DoubleClickItem;

                if (ctrl != null)
                {
                    // Removing the browser from the panel takes it out of this form's child
                    // controls, so disposing the form doesn't dispose the injected browser with
                    // it.
                    this.panelBrowser.Controls.Remove(ctrl);
                }
            }
        }

        private void CanSelector_Load(object sender, EventArgs e)
        {
            // Limits the browser to can folders and reloads it each time the dialog loads.
            this.dataBrowser.BrowseOnly(FolderType.Can);
            this.dataBrowser.RefreshAll();

            if (HasTintingChangeCansMatchingOptionsAllowedPermission())
            {
                this.cbLimitForColorantSet.Visible = true;
                this.checkBoxBinder.Visible = true;
            }
            else
            {
                // The boxes are checked before they are hidden. Checking the colorant set box
                // fires its handler, which shows the binder box and sets the filter, so hiding has
                // to come afterwards.
                this.cbLimitForColorantSet.Checked = true;
                this.checkBoxBinder.Checked = true;
                this.cbLimitForColorantSet.Visible = false;
                this.checkBoxBinder.Visible = false;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // OK is assumed first and reset to None on failure; None keeps a modal dialog open.
            this.DialogResult = DialogResult.OK;

            if (!ChooseResult())
            {
                MessageBoxHelper.Instance.Warning("SELECT_A_FOLDER");
                this.DialogResult = DialogResult.None;
            }

            // In save-as mode the result id is the temporary can's own id and the name is the
            // trimmed text. A blank name such as three spaces trims to an empty string, which
            // warns and keeps the dialog open.
            if (this.InSaveAsMode)
            {
                this.canGuid = this.temporaryCan.CanData_OID;
                this.canName = this.textBoxCanName.Text.Trim();

                if (this.canName.Length == 0)
                {
                    MessageBoxHelper.Instance.Warning("PLEASE_ENTER_A_NAME");
                    this.textBoxCanName.Focus();
                    this.DialogResult = DialogResult.None;
                }
            }
        }

        private void buttonDiscard_Click(object sender, EventArgs e)
        {
            // Clears every result and sets Abort, so the caller can tell discarding apart from OK
            // and Cancel.
            FolderGuid = Guid.Empty;
            FolderName = null;
            this.canDataRow = null;
            canGuid = Guid.Empty;
            canName = null;
            this.DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Clears all results first, then reads the tree folder and the selected items. In save-as
        /// mode a selected folder is enough. Otherwise success needs at least one selected can, and
        /// the first one is taken. Example: in normal mode with a folder selected but no can, it
        /// returns false while FolderGuid and FolderName stay set.
        /// </summary>
        private bool ChooseResult()
        {
            FolderGuid = Guid.Empty;
            FolderName = null;
            this.canDataRow = null;
            canGuid = Guid.Empty;
            canName = null;

            var selFolder = this.dataBrowser.SelectedTreeItem as Biz.Datasets.FolderDS.FolderRow;

            if (selFolder != null)
            {
                FolderGuid = selFolder.Folder_OID;
                FolderName = selFolder.Name;

                if (InSaveAsMode)
                {
                    return true;
                }
            }

            // The browser hands back its selection as a CanDataRow array; any other type, or an
            // empty array, counts as no selection.
            Biz.Datasets.TintingDS.CanDataRow[] selItem = this.dataBrowser.SelectedItem as Biz.Datasets.TintingDS.CanDataRow[];

            if (selItem != null && selItem.Length != 0 && InSaveAsMode == false)
            {
                this.canDataRow = selItem[0];
                canGuid = this.canDataRow.CanData_OID;
                canName = this.canDataRow.Name;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the browser's default filter. The binder clause is added only when a binder id
        /// exists and its box is checked, and it also accepts cans whose binder is empty or null.
        /// Single quotes in the set name are doubled. Example: set name X with the binder box off
        /// gives ([ColorantSetName] = 'X') OR [ColorantSetName] = '' OR [ColorantSetName] is null,
        /// so cans without a colorant set always pass. With no set name and no binder clause the
        /// result is empty, meaning no filter.
        /// </summary>
        private string GetDefaultActiveFilterString()
        {
            string bindWhereClause = string.Empty;

            if (binderOid.HasValue && checkBoxBinder.Checked)
            {
                bindWhereClause = " AND ([Binder_OID] = '" + binderOid.ToString() + "' OR [Binder_OID] = '' OR [Binder_OID] is null)";
            }

            if (string.IsNullOrEmpty(canColorantSetName) && string.IsNullOrEmpty(bindWhereClause))
            {
                return string.Empty;
            }

            string escapedColorantSetName = (canColorantSetName ?? string.Empty).Replace("'", "''");

            return "([ColorantSetName] = '" + escapedColorantSetName + "'" + bindWhereClause + ") OR [ColorantSetName] = '' OR [ColorantSetName] is null";
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public string CanColorantSetName
        {
            get
            {
                return this.canColorantSetName;
            }
            set
            {
                //set default label text in case this is first set
                //(aka use this instead of the one hardcoded in the Designer or Designer.cs)
                if (string.IsNullOrEmpty(this.canColorantSetName))
                {
                    this.cbLimitForColorantSetOriginalText = this.cbLimitForColorantSet.Text;
                }

                // A non-empty name shows and checks both boxes. The field is assigned before the
                // Checked changes because those fire the CheckedChanged handlers, which build the
                // filter from the field. An empty or null name clears the filter, then unchecks
                // and hides both boxes.
                if (!string.IsNullOrEmpty(value))
                {
                    this.canColorantSetName = value;
                    this.cbLimitForColorantSet.Visible = true;
                    this.cbLimitForColorantSet.Checked = true;
                    this.checkBoxBinder.Visible = true;
                    this.checkBoxBinder.Checked = true;

                    if (this.dataBrowser != null)
                    {
                        this.dataBrowser.DefaultActiveFilterString = GetDefaultActiveFilterString();
                    }
                }
                else
                {
                    this.canColorantSetName = "";
                    this.cbLimitForColorantSet.Checked = false;
                    this.checkBoxBinder.Checked = false;

                    if (this.dataBrowser != null)
                    {
                        this.dataBrowser.DefaultActiveFilterString = "";
                    }

                    this.cbLimitForColorantSet.Visible = false;
                    this.checkBoxBinder.Visible = false;
                }

                //add second value to CheckBox text (Colorant Set name)
                this.cbLimitForColorantSet.Text = this.cbLimitForColorantSetOriginalText + this.canColorantSetName;
            }
        }

        /// <summary>
        /// Unchecking the binder box fires its handler, which rebuilds a colorant-only filter. The
        /// empty filter assigned right after it replaces that filter, so the order of these steps
        /// matters.
        /// </summary>
        private void cbLimitForColorantSet_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbLimitForColorantSet.Checked)
            {
                this.checkBoxBinder.Visible = true;

                if (this.dataBrowser != null)
                {
                    this.dataBrowser.DefaultActiveFilterString = GetDefaultActiveFilterString();
                }
            }
            else
            {
                this.checkBoxBinder.Checked = false;
                this.checkBoxBinder.Visible = false;

                if (this.dataBrowser != null)
                {
                    this.dataBrowser.DefaultActiveFilterString = "";
                }
            }
        }

        /// <summary>
        /// A double-click in the browser acts exactly like pressing OK, including its warnings.
        /// </summary>
        private void dataBrowser_DoubleClickItem(object sender, EventArgs eventArgs)
        {
            buttonOk_Click(null, null);
        }

        /// <summary>
        /// Both states rebuild the filter, since GetDefaultActiveFilterString reads this box to
        /// decide whether to add the binder clause.
        /// </summary>
        private void checkBoxBinder_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxBinder.Checked)
            {
                if (this.dataBrowser != null)
                {
                    this.dataBrowser.DefaultActiveFilterString = GetDefaultActiveFilterString();
                }
            }
            else
            {
                if (this.dataBrowser != null)
                {
                    this.dataBrowser.DefaultActiveFilterString = GetDefaultActiveFilterString();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanSelector));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.buttonDiscard = new DevExpress.XtraEditors.SimpleButton();
            this.panelBrowser = new DevExpress.XtraEditors.PanelControl();
            this.labelCanName = new System.Windows.Forms.Label();
            this.textBoxCanName = new System.Windows.Forms.TextBox();
            this.cbLimitForColorantSet = new System.Windows.Forms.CheckBox();
            this.checkBoxBinder = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Appearance.Font")));
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonOk.Appearance.Font")));
            this.buttonOk.Appearance.Options.UseFont = true;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonDiscard
            // 
            resources.ApplyResources(this.buttonDiscard, "buttonDiscard");
            this.buttonDiscard.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonDiscard.Appearance.Font")));
            this.buttonDiscard.Appearance.Options.UseFont = true;
            this.buttonDiscard.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonDiscard.Name = "buttonDiscard";
            this.buttonDiscard.Click += new System.EventHandler(this.buttonDiscard_Click);
            // 
            // panelBrowser
            // 
            resources.ApplyResources(this.panelBrowser, "panelBrowser");
            this.panelBrowser.Name = "panelBrowser";
            // 
            // labelCanName
            // 
            resources.ApplyResources(this.labelCanName, "labelCanName");
            this.labelCanName.Name = "labelCanName";
            // 
            // textBoxCanName
            // 
            resources.ApplyResources(this.textBoxCanName, "textBoxCanName");
            this.textBoxCanName.Name = "textBoxCanName";
            // 
            // cbLimitForColorantSet
            // 
            resources.ApplyResources(this.cbLimitForColorantSet, "cbLimitForColorantSet");
            this.cbLimitForColorantSet.Name = "cbLimitForColorantSet";
            this.cbLimitForColorantSet.UseVisualStyleBackColor = true;
            this.cbLimitForColorantSet.CheckedChanged += new System.EventHandler(this.cbLimitForColorantSet_CheckedChanged);
            // 
            // checkBoxBinder
            // 
            resources.ApplyResources(this.checkBoxBinder, "checkBoxBinder");
            this.checkBoxBinder.Name = "checkBoxBinder";
            this.checkBoxBinder.UseVisualStyleBackColor = true;
            this.checkBoxBinder.CheckedChanged += new System.EventHandler(this.checkBoxBinder_CheckedChanged);
            // 
            // CanSelector
            // 
            this.AcceptButton = this.buttonOk;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkBoxBinder);
            this.Controls.Add(this.cbLimitForColorantSet);
            this.Controls.Add(this.textBoxCanName);
            this.Controls.Add(this.labelCanName);
            this.Controls.Add(this.panelBrowser);
            this.Controls.Add(this.buttonDiscard);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("CanSelector.IconOptions.Icon")));
            this.Name = "CanSelector";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.CanSelector_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelBrowser)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
