/*
 * Dialog that lets the current user pick a default user group and an ingredient visibility group.
 * Each lookup is enabled only when the principal holds the matching permission. On OK, each
 * selected group is written to a freshly created IUserState, the principal is refreshed through
 * MainController, and the choice is persisted in UserSettings. MainController must be assigned
 * before OK is clicked with a selection, because both branches call it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.Extensions;
using Selratia.Images;
using Selratia.Ui.Message.DevExpressTranslation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using ServiceLocator = Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Client.UI
{
    /// <summary>
    /// Summary description for ChangeDefaultGroupForm.
    /// </summary>
    public class ChangeDefaultGroupForm : RootForm2
    {
        #region declarations
        /// <summary>
        /// Assigned through the MainController property and used only to refresh the principal
        /// after a group changes.
        /// </summary>
        private MainController mainController;
        #endregion
        #region designer declarations
        private System.ComponentModel.IContainer components = null;
        private SimpleButton buttonOK;
        private UserGroupLookup userGroupLookup;
        private LabelControl labelDefaultGroup;
        private LabelControl labelControlVisibilityGroup;
        private UserGroupLookup lookupVisibilityUserGroup;
        #endregion

        public ChangeDefaultGroupForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            LiteralsService.UntranslateLookUpEdits(this, userGroupLookup);
            Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;

            // Each permission property builds a new IUserState through the service locator. When
            // ObjectFactory is null, both properties are false and both lookups stay disabled.
            userGroupLookup.Enabled = IsAllowedToEditDefaultGroup;
            lookupVisibilityUserGroup.Enabled = IsAllowedToEditVisibilityGroup;

            // Only the visibility lookup is preloaded here, from the locally saved setting.
            if (IsAllowedToEditVisibilityGroup)
            {
                lookupVisibilityUserGroup.EditValue = UserSettings.Instance.IngredientVisibilityGroup;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // None means these user-state calls cannot be cancelled.
            var ct = System.Threading.CancellationToken.None;
            // The permission is checked again at click time, so a lookup with a value is ignored
            // if the right is missing.
            if (userGroupLookup.EditValue != null && IsAllowedToEditDefaultGroup)
            {
                // The lookup's EditValue must be a Guid; any other type makes this unboxing cast
                // throw.
                var defaultGroupOid = (Guid)userGroupLookup.EditValue;
                var userState = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>();
                // The same group id is stored for four settings: folder access, cost, tinting cost
                // and tint strength.
                userState.SetFolderAccessDefaultGroupOid(defaultGroupOid, ct);
                userState.SetCostDefaultGroupOid(defaultGroupOid, ct);
                userState.SetTintingCostDefaultGroupOid(defaultGroupOid, ct);
                userState.SetTintStrengthGroupOid(defaultGroupOid, ct);

                // The principal is refreshed before the local setting is saved.
                mainController.UpdatePrincipal();

                UserSettings.Instance.DefaultGroup = defaultGroupOid;
                UserSettings.Instance.Save();
            }

            if (lookupVisibilityUserGroup.EditValue != null && IsAllowedToEditVisibilityGroup)
            {
                var visibilityGroupOid = (Guid)lookupVisibilityUserGroup.EditValue;

                var userState = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>();
                userState.SetIngredientVisibilityGroupOid(visibilityGroupOid, ct);
                // The local setting is read back from user state rather than copied from the
                // lookup, so it mirrors what user state holds.
                UserSettings.Instance.IngredientVisibilityGroup = userState.GetIngredientVisibilityGroupOid(ct);

                mainController.UpdatePrincipal();

                UserSettings.Instance.Save();
            }

            // Closes in every case, including when neither branch ran.
            Close();
        }

        /// <summary>
        /// Evaluated on every access, so each read creates a new IUserState and queries its
        /// principal.
        /// </summary>
        private bool IsAllowedToEditDefaultGroup =>
            ServiceLocator.ObjectFactory != null &&
            ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permissions.Permission.ChangeDefaultGroupAllowed);

        private bool IsAllowedToEditVisibilityGroup =>
            ServiceLocator.ObjectFactory != null &&
            ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permissions.Permission.SwitchIngredientVisibilityGroup);

        #region designer properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MainController MainController
        {
            get
            {
                return mainController;
            }
            set
            {
                mainController = value;
            }
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeDefaultGroupForm));
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.userGroupLookup = new Selratia.Client.UI.UserGroupLookup();
            this.labelDefaultGroup = new DevExpress.XtraEditors.LabelControl();
            this.labelControlVisibilityGroup = new DevExpress.XtraEditors.LabelControl();
            this.lookupVisibilityUserGroup = new Selratia.Client.UI.UserGroupLookup();
            ((System.ComponentModel.ISupportInitialize)(this.userGroupLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookupVisibilityUserGroup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabStop = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // userGroupLookup
            // 
            resources.ApplyResources(this.userGroupLookup, "userGroupLookup");
            this.userGroupLookup.Name = "userGroupLookup";
            this.userGroupLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("userGroupLookup.Properties.Buttons")))!)});
            this.userGroupLookup.Properties.NullText = resources.GetString("userGroupLookup.Properties.NullText")!;
            // 
            // labelDefaultGroup
            // 
            resources.ApplyResources(this.labelDefaultGroup, "labelDefaultGroup");
            this.labelDefaultGroup.Name = "labelDefaultGroup";
            // 
            // labelControlVisibilityGroup
            // 
            resources.ApplyResources(this.labelControlVisibilityGroup, "labelControlVisibilityGroup");
            this.labelControlVisibilityGroup.Name = "labelControlVisibilityGroup";
            // 
            // lookupVisibilityUserGroup
            // 
            resources.ApplyResources(this.lookupVisibilityUserGroup, "lookupVisibilityUserGroup");
            this.lookupVisibilityUserGroup.Name = "lookupVisibilityUserGroup";
            this.lookupVisibilityUserGroup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("userGroupLookup1.Properties.Buttons")))!)});
            this.lookupVisibilityUserGroup.Properties.NullText = resources.GetString("userGroupLookup1.Properties.NullText")!;
            // 
            // ChangeDefaultGroupForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lookupVisibilityUserGroup);
            this.Controls.Add(this.labelControlVisibilityGroup);
            this.Controls.Add(this.labelDefaultGroup);
            this.Controls.Add(this.userGroupLookup);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeDefaultGroupForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.userGroupLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookupVisibilityUserGroup.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
