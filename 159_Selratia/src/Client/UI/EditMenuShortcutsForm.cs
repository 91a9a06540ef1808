/*
 * Lets the user edit a fixed set of ten menu shortcuts in a dialog. On Load, BuildUI takes out the
 * single EditMenuShortcutControl placed by the designer and stacks ten new rows in its place. Each
 * row is filled from the stored shortcuts or from a new numbered blank. OK runs Save, which checks
 * every row and rejects two active shortcuts that share a key. Only then does it store the list
 * and ask the MainController, if one was set, to rebuild its commands. A failed save keeps the
 * dialog open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain.WinForms.Interfaces;
using Selratia.Images;
using Selratia.Localization.Abstractions;

namespace Selratia.Client.UI
{
    public class EditMenuShortcutsForm : RootForm2
    {

        #region Constructor

        public EditMenuShortcutsForm()
        {
            editMenuShortcutControls = new List<EditMenuShortcutControl>();
            InitializeComponent();
            Icon = ImageLoader.Instance.GetShortcutIcon();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Rows always shown; stored shortcuts past the tenth are not loaded.
        /// </summary>
        private const int MAX_SHORTCUTS = 10;

        /// <summary>
        /// Filled by BuildUI in display order, and Save walks the rows in that order.
        /// </summary>
        private readonly IList<EditMenuShortcutControl> editMenuShortcutControls;

        /// <summary>
        /// May stay null, and then Save still stores the shortcuts but skips the command refresh.
        /// </summary>
        private MainController mainController;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        /// <summary>
        /// Used by BuildUI only for its position and parent, and then removed and disposed.
        /// </summary>
        private EditMenuShortcutControl editMenuShortcutControl;

        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MainController MainController { set => this.mainController = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the placeholder row with MAX_SHORTCUTS rows, each holding a MenuShortcut
        /// numbered by its position from 1.
        /// </summary>
        private void BuildUI()
        {

            #region Replaces Control with Multiple ones  
            // Top and Parent are read before the removal, because a removed control no longer has
            // a parent.
            int top = this.editMenuShortcutControl.Top;
            Control parent = this.editMenuShortcutControl.Parent;

            parent.Controls.Remove(this.editMenuShortcutControl);
            this.editMenuShortcutControl.Dispose();
            this.editMenuShortcutControls.Clear();

            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditMenuShortcutsForm));
            IList<IMenuShortcut> menuShortcuts = UserSettings.Instance.GetMenuShortcuts(SelratiaPersistenceManager.Instance.ConnectionString);
            for (int i = 0; i < MAX_SHORTCUTS; i++)
            {
                EditMenuShortcutControl child = new EditMenuShortcutControl();
                // Gives each row the placeholder's resource layout; Top is overridden below.
                resources.ApplyResources(child, "editMenuShortcutControl");
                child.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                child.LookAndFeel.UseDefaultLookAndFeel = true;
                child.Name = "editMenuShortcutControl";
                // With three stored shortcuts, rows 0–2 wrap those entries as numbers 1–3, and
                // rows 3–9 get new shortcuts numbered 4–10.
                if (i < menuShortcuts.Count)
                {
                    MenuShortcut menuShortcut = new MenuShortcut(menuShortcuts[i]);
                    menuShortcut.Number = i + 1;
                    child.MenuShortcut = menuShortcut;
                }
                else
                {
                    MenuShortcut menuShortcut = new MenuShortcut(i + 1, SelratiaPersistenceManager.Instance.ConnectionString);
                    child.MenuShortcut = menuShortcut;
                }
                // With a row height of 30 and a placeholder top of 50, row 0 sits at 50, row 1 at
                // 84 and row 9 at 356.
                child.Top = i * (child.Height + 4) + top;
                parent.Controls.Add(child);
                this.editMenuShortcutControls.Add(child);
            }
            #endregion
        }

        /// <summary>
        /// Returns true and stores the shortcuts only when every row is valid and no two active
        /// rows share a key.
        /// </summary>
        private Boolean Save()
        {
            Boolean result = true;
            ISet<Keys> keys = new HashSet<Keys>();
            IList<MenuShortcut> menuShortcuts = new List<MenuShortcut>();

            foreach (EditMenuShortcutControl editMenuShortcutControl in this.editMenuShortcutControls)
            {
                // The loop goes on after an invalid row, so every remaining row still gets its key
                // error state updated.
                if (editMenuShortcutControl.IsValid() == false)
                {
                    result = false;
                    continue;
                }

                MenuShortcut menuShortcut = editMenuShortcutControl.MenuShortcut;
                if (menuShortcut == null)
                {
                    continue;
                }

                // Clears the duplicate flag from an earlier attempt before this row is checked
                // again.
                editMenuShortcutControl.SetKeyError(false);
                menuShortcuts.Add(menuShortcut);
                // Inactive shortcuts are still saved but skip the uniqueness check, so two
                // inactive rows may share a key.
                if (menuShortcut.Active == false)
                {
                    continue;
                }

                // The first active row that uses a key keeps it; if rows 2 and 5 both use F5, row
                // 5 is flagged.
                if (keys.Contains((Keys)menuShortcut.Key))
                {
                    // Duplicated key.
                    editMenuShortcutControl.SetKeyError(true);
                    result = false;
                }
                else
                {
                    keys.Add((Keys)menuShortcut.Key);
                }
            }
            if (result == true)
            {
                // The stored list also holds inactive shortcuts, but leaves out invalid and null
                // rows.
                UserSettings.Instance.SetMenuShortcuts(ConnectionString.Instance.Value, menuShortcuts);
                if (this.mainController != null)
                {
                    this.mainController.InitCommandsWithPermissions();
                }
            }
            return result;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditMenuShortcutsForm));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.editMenuShortcutControl = new EditMenuShortcutControl();
            DevExpress.XtraEditors.LabelControl labelControl1 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl2 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl4 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // labelControl4
            // 
            resources.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.buttonCancel.LookAndFeel.UseDefaultLookAndFeel = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.buttonOK.LookAndFeel.UseDefaultLookAndFeel = true;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // editMenuShortcutControl
            // 
            resources.ApplyResources(this.editMenuShortcutControl, "editMenuShortcutControl");
            this.editMenuShortcutControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.editMenuShortcutControl.LookAndFeel.UseDefaultLookAndFeel = true;
            this.editMenuShortcutControl.Name = "editMenuShortcutControl";
            // 
            // EditMenuShortcutsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(labelControl3);
            this.Controls.Add(labelControl4);
            this.Controls.Add(labelControl2);
            this.Controls.Add(labelControl1);
            this.Controls.Add(this.editMenuShortcutControl);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "EditMenuShortcutsForm";
            this.Load += new System.EventHandler(this.editMenuShortcutsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Events

        private void buttonCancel_Click(Object sender, EventArgs e)
        {
            Close();
        }

        private void buttonOK_Click(Object sender, EventArgs e)
        {
            // On failure the cursor is reset and the form stays open so the flagged rows can be
            // corrected.
            this.Cursor = Cursors.WaitCursor;
            if (this.Save())
            {
                Close();
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void editMenuShortcutsForm_Load(Object sender, EventArgs e)
        {
            // Rows are built when the form loads, so the stored shortcuts are read each time the
            // form is shown.
            this.BuildUI();
        }

        #endregion
    }
}
