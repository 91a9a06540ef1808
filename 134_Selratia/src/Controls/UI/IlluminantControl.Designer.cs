using System.ComponentModel;

#nullable disable
namespace Selratia.Controls.UI
{
    partial class IlluminantControl: DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            if(model != null)
            {
                model.OnValueChanged -= model_OnValueChanged;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Controls.UI.IlluminantControl));
            lookUpEditIlluminant = new DevExpress.XtraEditors.LookUpEdit();
            radioGroupObserver = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(lookUpEditIlluminant.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(radioGroupObserver.Properties)).BeginInit();
            SuspendLayout();
            // 
            // lookUpEditIlluminant
            // 
            resources.ApplyResources(lookUpEditIlluminant, "lookUpEditIlluminant");
            lookUpEditIlluminant.Name = "lookUpEditIlluminant";
            lookUpEditIlluminant.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lookUpEditIlluminant.Properties.Buttons"))});
            lookUpEditIlluminant.Properties.DropDownRows = 8;
            lookUpEditIlluminant.Properties.LookAndFeel.UseWindowsXPTheme = true;
            lookUpEditIlluminant.Properties.PopupFormMinSize = new System.Drawing.Size(78, 0);
            lookUpEditIlluminant.Properties.PopupWidth = 100;
            lookUpEditIlluminant.Properties.ShowFooter = false;
            lookUpEditIlluminant.Properties.ShowHeader = false;
            // 
            // radioGroupObserver
            // 
            resources.ApplyResources(radioGroupObserver, "radioGroupObserver");
            radioGroupObserver.Name = "radioGroupObserver";
            radioGroupObserver.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            radioGroupObserver.Properties.Appearance.Options.UseBackColor = true;
            radioGroupObserver.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupObserver.Properties.Columns = 2;
            radioGroupObserver.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupObserver.Properties.Items"), resources.GetString("radioGroupObserver.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupObserver.Properties.Items2"), resources.GetString("radioGroupObserver.Properties.Items3"))});
            radioGroupObserver.Properties.LookAndFeel.UseWindowsXPTheme = true;
            // 
            // IlluminantControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(lookUpEditIlluminant);
            Controls.Add(radioGroupObserver);
            Name = "IlluminantControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(lookUpEditIlluminant.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(radioGroupObserver.Properties)).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.LookUpEdit lookUpEditIlluminant;
        private DevExpress.XtraEditors.RadioGroup radioGroupObserver;

    }
}
