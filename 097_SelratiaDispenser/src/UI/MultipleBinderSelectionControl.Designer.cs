namespace Selratia.Dispenser.UI
{
    using System.ComponentModel;

    partial class MultipleBinderSelectionControl
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleBinderSelectionControl));
            this.comboBoxEditBinder = new DevExpress.XtraEditors.ComboBoxEdit();
            this.snapSpinEditPrefilledAmount = new Selratia.Controls.UI.SnapSpinEdit();
            this.simpleButtonRemoveBinder = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAddBinder = new DevExpress.XtraEditors.SimpleButton();
            this.snapSpinEditNominalAmount = new Selratia.Controls.UI.SnapSpinEdit();
            this.snapSpinEditCapacity = new Selratia.Controls.UI.SnapSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBinder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditPrefilledAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditNominalAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditCapacity.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEditBinder
            // 
            this.comboBoxEditBinder.Location = new System.Drawing.Point(3, 3);
            this.comboBoxEditBinder.Name = "comboBoxEditBinder";
            this.comboBoxEditBinder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditBinder.Size = new System.Drawing.Size(138, 20);
            this.comboBoxEditBinder.TabIndex = 1;
            this.comboBoxEditBinder.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditBinderSelectedIndexChanged);
            // 
            // snapSpinEditPrefilledAmount
            // 
            this.snapSpinEditPrefilledAmount.DoubleValue = ((double)(0D));
            this.snapSpinEditPrefilledAmount.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditPrefilledAmount.Location = new System.Drawing.Point(147, 3);
            this.snapSpinEditPrefilledAmount.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditPrefilledAmount.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditPrefilledAmount.Name = "snapSpinEditPrefilledAmount";
            this.snapSpinEditPrefilledAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditPrefilledAmount.Properties.DisplayFormat.FormatString = "0.###";
            this.snapSpinEditPrefilledAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditPrefilledAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditPrefilledAmount.Properties.MaxValue = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.snapSpinEditPrefilledAmount.Size = new System.Drawing.Size(100, 20);
            this.snapSpinEditPrefilledAmount.TabIndex = 3;
            // 
            // simpleButtonRemoveBinder
            // 
            this.simpleButtonRemoveBinder.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.simpleButtonRemoveBinder.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonRemoveBinder.ImageOptions.Image")));
            this.simpleButtonRemoveBinder.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButtonRemoveBinder.Location = new System.Drawing.Point(505, 3);
            this.simpleButtonRemoveBinder.Name = "simpleButtonRemoveBinder";
            this.simpleButtonRemoveBinder.Size = new System.Drawing.Size(20, 20);
            this.simpleButtonRemoveBinder.TabIndex = 7;
            this.simpleButtonRemoveBinder.ToolTip = "Remove Product";
            this.simpleButtonRemoveBinder.Visible = false;
            this.simpleButtonRemoveBinder.Click += new System.EventHandler(this.SimpleButtonRemoveBinderClick);
            // 
            // simpleButtonAddBinder
            // 
            this.simpleButtonAddBinder.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.simpleButtonAddBinder.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonAddBinder.ImageOptions.Image")));
            this.simpleButtonAddBinder.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButtonAddBinder.Location = new System.Drawing.Point(479, 3);
            this.simpleButtonAddBinder.Name = "simpleButtonAddBinder";
            this.simpleButtonAddBinder.Size = new System.Drawing.Size(20, 20);
            this.simpleButtonAddBinder.TabIndex = 6;
            this.simpleButtonAddBinder.ToolTip = "Add Product";
            this.simpleButtonAddBinder.Click += new System.EventHandler(this.SimpleButtonAddBinderClick);
            // 
            // snapSpinEditNominalAmount
            // 
            this.snapSpinEditNominalAmount.DoubleValue = ((double)(0D));
            this.snapSpinEditNominalAmount.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditNominalAmount.Location = new System.Drawing.Point(253, 3);
            this.snapSpinEditNominalAmount.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditNominalAmount.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditNominalAmount.Name = "snapSpinEditNominalAmount";
            this.snapSpinEditNominalAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditNominalAmount.Properties.DisplayFormat.FormatString = "0.###";
            this.snapSpinEditNominalAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditNominalAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditNominalAmount.Properties.MaxValue = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.snapSpinEditNominalAmount.Size = new System.Drawing.Size(100, 20);
            this.snapSpinEditNominalAmount.TabIndex = 4;
            // 
            // snapSpinEditCapacity
            // 
            this.snapSpinEditCapacity.DoubleValue = ((double)(0D));
            this.snapSpinEditCapacity.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditCapacity.Location = new System.Drawing.Point(359, 3);
            this.snapSpinEditCapacity.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditCapacity.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditCapacity.Name = "snapSpinEditCapacity";
            this.snapSpinEditCapacity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditCapacity.Properties.DisplayFormat.FormatString = "0.###";
            this.snapSpinEditCapacity.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditCapacity.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditCapacity.Properties.MaxValue = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.snapSpinEditCapacity.Size = new System.Drawing.Size(100, 20);
            this.snapSpinEditCapacity.TabIndex = 5;
            // 
            // MultipleBinderSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.snapSpinEditCapacity);
            this.Controls.Add(this.snapSpinEditNominalAmount);
            this.Controls.Add(this.simpleButtonRemoveBinder);
            this.Controls.Add(this.simpleButtonAddBinder);
            this.Controls.Add(this.snapSpinEditPrefilledAmount);
            this.Controls.Add(this.comboBoxEditBinder);
            this.Name = "MultipleBinderSelectionControl";
            this.Size = new System.Drawing.Size(532, 28);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBinder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditPrefilledAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditNominalAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditCapacity.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditBinder;
        private Controls.UI.SnapSpinEdit snapSpinEditPrefilledAmount;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemoveBinder;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAddBinder;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditNominalAmount;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditCapacity;
    }
}
