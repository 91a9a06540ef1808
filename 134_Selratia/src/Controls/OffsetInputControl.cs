/*
 * Edits the colour offsets of a SampleRow: a gloss offset plus either L*a*b* or L*C*h° offsets,
 * with the mode chosen by two check editors in one radio group. The caller assigns SampleRow,
 * calls PropagaData to load the row into the spin editors, and later calls CollectData, which runs
 * the range validators through IsValid and writes back only if they pass. Switching mode enables
 * one set of editors, disables the other, carries L* across and zeroes the rest. When a mode's
 * three offsets are all zero, they are stored as nulls.
 */
namespace Selratia.Controls {
   using System;
   using System.Windows.Forms;

   using DevExpress.Utils.Extensions;
   using DevExpress.XtraEditors;
   using DevExpress.XtraEditors.Repository;

   using static Selratia.Biz.Datasets.SampleDS;

   using C5;
   using C5.Windows.Utils;

   using Selratia.Ui.Validators;

   using DevExpress.Utils;
   using System.ComponentModel;
#pragma warning disable IDE1006 // Estilos de Nomenclatura

   public class OffsetInputControl : XtraUserControl {
      /// <summary>
      /// Null until SampleRow is assigned; PropagaData and CollectData dereference it directly, so
      /// it must be set before either is called.
      /// </summary>
      private SampleRow sampleRow = null;

      public OffsetInputControl() {
         this.InitializeComponent();
      }

      [Category("OffsetInputControl")]
      [DefaultValue(null)]
      public SampleRow SampleRow {
         get {
            return this.sampleRow;
         }

         set {
            this.sampleRow = value;
         }
      }

      /// <summary>
      /// Picks the mode from the stored values, then fills the editors for that mode.
      /// </summary>
      public void PropagaData() {
         // Gloss is loaded only when it is set and non-zero. Otherwise the editor shows 0.
         if (! this.sampleRow.IsOffset_GlossNull() && this.sampleRow.Offset_Gloss != 0) {
            this.spinEdit_GlossOffset.EditValue = this.sampleRow.IsOffset_GlossNull()
               ? 0
               : this.sampleRow.Offset_Gloss;
         } else {
            this.spinEdit_GlossOffset.EditValue = 0;
         }
         // && binds tighter than ||, so LCh is chosen when C or h is non-null and non-zero. For
         // example, C null and h = 3 gives LCh, while only L and a set gives LAB.
         if (!this.sampleRow.IsOffset_CNull() && this.sampleRow.Offset_C != 0 || !this.sampleRow.IsOffset_hNull() && this.sampleRow.Offset_h != 0) {
            this.checkEditLCH.Checked = true;
            // The handler is called directly because setting Checked to a value it already holds
            // raises no CheckedChanged, and the editors' enabled state must still match the mode.
            // It must run before the L assignment below, because it copies one L editor into the
            // other and would overwrite the loaded value.
            this.radioGroupLab_LCh_SelectedIndexChanged(this.checkEditLCH, null);
            this.spinEdit_LOffset2.EditValue = this.sampleRow.IsOffset_LNull()
               ? 0
               : this.sampleRow.Offset_L;
            this.spinEdit_COffset.EditValue = this.sampleRow.IsOffset_CNull()
               ? 0
               : this.sampleRow.Offset_C;
            this.spinEdit_hOffset.EditValue = this.sampleRow.IsOffset_hNull()
               ? 0
               : this.sampleRow.Offset_h;
         } else {
            this.checkEditLAB.Checked = true;
            this.radioGroupLab_LCh_SelectedIndexChanged(this.checkEditLAB, null);
            this.spinEdit_LOffset.EditValue = this.sampleRow.IsOffset_LNull()
               ? 0
               : this.sampleRow.Offset_L;
            this.spinEdit_aOffset.EditValue = this.sampleRow.IsOffset_aNull()
               ? 0
               : this.sampleRow.Offset_a;
            this.spinEdit_bOffset.EditValue = this.sampleRow.IsOffset_bNull()
               ? 0
               : this.sampleRow.Offset_b;
         }
      }

      /// <summary>
      /// Returns false and leaves the row untouched when any validator fails.
      /// </summary>
      public bool CollectData() {
         if (! this.IsValid()) {
            return false;
         }

            // Gloss is written in both modes and is never nulled, even when it is 0.
            this.sampleRow.Offset_Gloss = DevExpressHelperWin.ParseDouble(this.spinEdit_GlossOffset);
            if (this.checkEditLAB.Checked) {
            // LAB
            this.sampleRow.Offset_L = DevExpressHelperWin.ParseDouble(this.spinEdit_LOffset);
            this.sampleRow.Offset_a = DevExpressHelperWin.ParseDouble(this.spinEdit_aOffset);
            this.sampleRow.Offset_b = DevExpressHelperWin.ParseDouble(this.spinEdit_bOffset);
            // Clearing C and h keeps only one mode's values in the row, which is what PropagaData
            // uses to choose the mode on the next load.
            this.sampleRow.SetOffset_CNull();
            this.sampleRow.SetOffset_hNull();
            // All-zero offsets become nulls. For example, L = 0, a = 0, b = 0 stores three nulls,
            // but L = 1.5, a = 0, b = 0 stores 1.5, 0 and 0.
            if (this.sampleRow.Offset_L == 0 && this.sampleRow.Offset_a == 0 && this.sampleRow.Offset_b == 0) {
               this.sampleRow.SetOffset_LNull();
               this.sampleRow.SetOffset_aNull();
               this.sampleRow.SetOffset_bNull();
            }
         } else {
            // LCh
            this.sampleRow.Offset_L = DevExpressHelperWin.ParseDouble(this.spinEdit_LOffset2);
            // The mirror of the LAB branch: a and b are cleared so the LCh values alone describe
            // the offset.
            this.sampleRow.SetOffset_aNull();
            this.sampleRow.SetOffset_bNull();
            this.sampleRow.Offset_C = DevExpressHelperWin.ParseDouble(this.spinEdit_COffset);
            this.sampleRow.Offset_h = DevExpressHelperWin.ParseDouble(this.spinEdit_hOffset);
            if (this.sampleRow.Offset_L == 0 && this.sampleRow.Offset_C == 0 && this.sampleRow.Offset_h == 0) {
               this.sampleRow.SetOffset_LNull();
               this.sampleRow.SetOffset_CNull();
               this.sampleRow.SetOffset_hNull();
            }
         }

         return true;
      }

      /// <summary>
      /// Validators run in order and the loop stops at the first failure, so later validators are
      /// not run on that call. If an exception is thrown, it is ignored and result is returned as
      /// it stood, which is true if no validator had reported yet.
      /// </summary>
      public bool IsValid() {
         bool result = true;

         try {
            // Set on every call so the validator uses whichever form currently hosts the control.
            this.containerValidator.HostingForm = this.ParentForm;
            var validatorEnumerator = this.containerValidator.GetValidators().GetEnumerator();
            while (validatorEnumerator.MoveNext()) {
               validatorEnumerator.Current.Validate();
               result = validatorEnumerator.Current.IsValid;
               if (!result) {
                  break;
               }
            }

         } catch (Exception ) {
         }

         return result;
      }

      #region Eventos en que se bloquean y esconden campos innecesarios, segun el modo de la aplicacion.

      /// <summary>
      /// Both check editors raise CheckedChanged when they are checked and when they are unchecked.
      /// Testing sender together with Checked lets only the newly checked one act. For example,
      /// switching from LAB with L = 2.5 to LCh puts 2.5 into LOffset2 and sets L, a and b to 0.
      /// </summary>
      private void radioGroupLab_LCh_SelectedIndexChanged(object sender, EventArgs e) {
         if (sender == this.checkEditLAB && this.checkEditLAB.Checked) {
            this.spinEdit_LOffset.Enabled = true;
            this.spinEdit_aOffset.Enabled = true;
            this.spinEdit_bOffset.Enabled = true;
            this.spinEdit_LOffset2.Enabled = false;
            this.spinEdit_COffset.Enabled = false;
            this.spinEdit_hOffset.Enabled = false;
            this.spinEdit_LOffset.EditValue = (this.spinEdit_LOffset2.EditValue == null)
               ? 0
               : DevExpressHelperWin.ParseDouble(this.spinEdit_LOffset2);
            this.spinEdit_LOffset2.EditValue = 0;
            this.spinEdit_COffset.EditValue = 0;
            this.spinEdit_hOffset.EditValue = 0;
         }
         if (sender == this.checkEditLCH && this.checkEditLCH.Checked) {
            this.spinEdit_LOffset.Enabled = false;
            this.spinEdit_aOffset.Enabled = false;
            this.spinEdit_bOffset.Enabled = false;
            this.spinEdit_LOffset2.EditValue = (this.spinEdit_LOffset.EditValue == null)
               ? 0
               : DevExpressHelperWin.ParseDouble( this.spinEdit_LOffset);
            this.spinEdit_LOffset.EditValue = 0;
            this.spinEdit_aOffset.EditValue = 0;
            this.spinEdit_bOffset.EditValue = 0;
            this.spinEdit_LOffset2.Enabled = true;
            this.spinEdit_COffset.Enabled = true;
            this.spinEdit_hOffset.Enabled = true;
         }
      }


      #region radio
      /// <summary>
      /// Both check editors share RadioGroupIndex 27, so checking one clears the other and raises
      /// the mode handler.
      /// </summary>
      private void panelLAB_Click(object sender, EventArgs e) {
         this.checkEditLAB.Checked = true;
      }

      private void panelLCH_Click(object sender, EventArgs e) {
         this.checkEditLCH.Checked = true;
      }
      #endregion radio
      #endregion Eventos en que se bloquean y esconden campos innecesarios, segun el modo de la aplicacion.

      #region Codigo Generado - no debiera modificarse por el programador...

      protected override void Dispose( bool disposing ) {
         if( disposing && (this.components != null) ) {
            this.components.Dispose();
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// checkEditLAB starts checked, so a new control is in L*a*b* mode. Each range validator is
      /// bound to one editor with limits of ±20, except h° at ±40. Zeroed inactive editors
      /// therefore stay within range.
      /// </summary>
      private void InitializeComponent() {
         var resources = new ComponentResourceManager(typeof(OffsetInputControl));
            this.panelControlOffset = new DevExpress.XtraEditors.PanelControl();
            this.label12 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_GlossOffset = new DevExpress.XtraEditors.SpinEdit();
            this.panelLCH = new DevExpress.XtraEditors.PanelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_hOffset = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_LOffset2 = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_COffset = new DevExpress.XtraEditors.SpinEdit();
            this.label10 = new DevExpress.XtraEditors.LabelControl();
            this.label11 = new DevExpress.XtraEditors.LabelControl();
            this.panelLAB = new DevExpress.XtraEditors.PanelControl();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_bOffset = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_aOffset = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_LOffset = new DevExpress.XtraEditors.SpinEdit();
            this.label8 = new DevExpress.XtraEditors.LabelControl();
            this.label9 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditLCH = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditLAB = new DevExpress.XtraEditors.CheckEdit();
            this.rangeValidator_OffsetC = new Selratia.Ui.Validators.RangeValidator();
            this.validator_OffsetL2 = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidator_Offsetb = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidator_Offseta = new Selratia.Ui.Validators.RangeValidator();
            this.validator_OffsetL1 = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidator_Offseth = new Selratia.Ui.Validators.RangeValidator();
            this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOffset)).BeginInit();
            this.panelControlOffset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_GlossOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLCH)).BeginInit();
            this.panelLCH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_hOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LOffset2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_COffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLAB)).BeginInit();
            this.panelLAB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_bOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_aOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLCH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLAB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_OffsetC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offsetb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offseta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offseth)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlOffset
            // 
            this.panelControlOffset.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlOffset.Controls.Add(this.label12);
            this.panelControlOffset.Controls.Add(this.spinEdit_GlossOffset);
            this.panelControlOffset.Controls.Add(this.panelLCH);
            this.panelControlOffset.Controls.Add(this.panelLAB);
            this.panelControlOffset.Controls.Add(this.checkEditLCH);
            this.panelControlOffset.Controls.Add(this.checkEditLAB);
            this.panelControlOffset.Location = new System.Drawing.Point(0, 0);
            this.panelControlOffset.Name = "panelControlOffset";
            this.panelControlOffset.Size = new System.Drawing.Size(309, 80);
            this.panelControlOffset.TabIndex = 34;
            // 
            // label12
            // 
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(172, 53);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(25, 13);
            this.label12.TabIndex = 55;
            this.label12.Text = "Gloss";
            // 
            // spinEdit_GlossOffset
            // 
            this.spinEdit_GlossOffset.EditValue = new decimal(new int[] {0,0,0,0});
            this.spinEdit_GlossOffset.Location = new System.Drawing.Point(203, 49);
            this.spinEdit_GlossOffset.Name = "spinEdit_GlossOffset";
            this.spinEdit_GlossOffset.Properties.DisplayFormat.FormatString = "f2";
            this.spinEdit_GlossOffset.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEdit_GlossOffset.Size = new System.Drawing.Size(40, 20);
            this.spinEdit_GlossOffset.TabIndex = 54;
            // 
            // panelLCH
            // 
            this.panelLCH.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelLCH.Controls.Add(this.label1);
            this.panelLCH.Controls.Add(this.spinEdit_hOffset);
            this.panelLCH.Controls.Add(this.spinEdit_LOffset2);
            this.panelLCH.Controls.Add(this.spinEdit_COffset);
            this.panelLCH.Controls.Add(this.label10);
            this.panelLCH.Controls.Add(this.label11);
            this.panelLCH.Location = new System.Drawing.Point(25, 24);
            this.panelLCH.Name = "panelLCH";
            this.panelLCH.Size = new System.Drawing.Size(232, 22);
            this.panelLCH.TabIndex = 53;
            this.panelLCH.Click += new System.EventHandler(this.panelLCH_Click);
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(3, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 13);
            this.label1.TabIndex = 49;
            this.label1.Text = "L*";
            // 
            // spinEdit_hOffset
            // 
            this.spinEdit_hOffset.EditValue = new decimal(new int[] {0,0,0,0});
            this.spinEdit_hOffset.Location = new System.Drawing.Point(178, 1);
            this.spinEdit_hOffset.Name = "spinEdit_hOffset";
            this.spinEdit_hOffset.Properties.DisplayFormat.FormatString = "f2";
            this.spinEdit_hOffset.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEdit_hOffset.Properties.EditFormat.FormatString = "f2";
            this.spinEdit_hOffset.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEdit_hOffset.Size = new System.Drawing.Size(40, 20);
            this.spinEdit_hOffset.TabIndex = 20;
            // 
            // spinEdit_LOffset2
            // 
            this.spinEdit_LOffset2.EditValue = new decimal(new int[] {0,0,0,0});
            this.spinEdit_LOffset2.Location = new System.Drawing.Point(22, 1);
            this.spinEdit_LOffset2.Name = "spinEdit_LOffset2";
            this.spinEdit_LOffset2.Properties.DisplayFormat.FormatString = "f2";
            this.spinEdit_LOffset2.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEdit_LOffset2.Properties.EditFormat.FormatString = "f2";
            this.spinEdit_LOffset2.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEdit_LOffset2.Size = new System.Drawing.Size(40, 20);
            this.spinEdit_LOffset2.TabIndex = 18;
            // 
            // spinEdit_COffset
            // 
            this.spinEdit_COffset.EditValue = new decimal(new int[] {0,0,0,0});
            this.spinEdit_COffset.Location = new System.Drawing.Point(102, 1);
            this.spinEdit_COffset.Name = "spinEdit_COffset";
            this.spinEdit_COffset.Properties.DisplayFormat.FormatString = "f2";
            this.spinEdit_COffset.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEdit_COffset.Properties.EditFormat.FormatString = "f2";
            this.spinEdit_COffset.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEdit_COffset.Size = new System.Drawing.Size(40, 20);
            this.spinEdit_COffset.TabIndex = 19;
            // 
            // label10
            // 
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(81, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(13, 13);
            this.label10.TabIndex = 40;
            this.label10.Text = "C*";
            // 
            // label11
            // 
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(158, 4);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(11, 13);
            this.label11.TabIndex = 41;
            this.label11.Text = "h°";
            // 
            // panelLAB
            // 
            this.panelLAB.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelLAB.Controls.Add(this.label7);
            this.panelLAB.Controls.Add(this.spinEdit_bOffset);
            this.panelLAB.Controls.Add(this.spinEdit_aOffset);
            this.panelLAB.Controls.Add(this.spinEdit_LOffset);
            this.panelLAB.Controls.Add(this.label8);
            this.panelLAB.Controls.Add(this.label9);
            this.panelLAB.Location = new System.Drawing.Point(25, 2);
            this.panelLAB.Name = "panelLAB";
            this.panelLAB.Size = new System.Drawing.Size(232, 22);
            this.panelLAB.TabIndex = 52;
            this.panelLAB.Click += new System.EventHandler(this.panelLAB_Click);
            // 
            // label7
            // 
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(3, 2);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 13);
            this.label7.TabIndex = 37;
            this.label7.Text = "L*";
            // 
            // spinEdit_bOffset
            // 
            this.spinEdit_bOffset.EditValue = new decimal(new int[] {0,0,0,0});
            this.spinEdit_bOffset.Location = new System.Drawing.Point(178, 1);
            this.spinEdit_bOffset.Name = "spinEdit_bOffset";
            this.spinEdit_bOffset.Properties.DisplayFormat.FormatString = "f2";
            this.spinEdit_bOffset.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEdit_bOffset.Properties.EditFormat.FormatString = "f2";
            this.spinEdit_bOffset.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEdit_bOffset.Size = new System.Drawing.Size(40, 20);
            this.spinEdit_bOffset.TabIndex = 17;
            // 
            // spinEdit_aOffset
            // 
            this.spinEdit_aOffset.EditValue = new decimal(new int[] {0,0,0,0});
            this.spinEdit_aOffset.Location = new System.Drawing.Point(102, 1);
            this.spinEdit_aOffset.Name = "spinEdit_aOffset";
            this.spinEdit_aOffset.Properties.DisplayFormat.FormatString = "f2";
            this.spinEdit_aOffset.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEdit_aOffset.Properties.EditFormat.FormatString = "f2";
            this.spinEdit_aOffset.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEdit_aOffset.Size = new System.Drawing.Size(40, 20);
            this.spinEdit_aOffset.TabIndex = 16;
            // 
            // spinEdit_LOffset
            // 
            this.spinEdit_LOffset.EditValue = new decimal(new int[] {0,0,0,0});
            this.spinEdit_LOffset.Location = new System.Drawing.Point(22, 1);
            this.spinEdit_LOffset.Name = "spinEdit_LOffset";
            this.spinEdit_LOffset.Properties.DisplayFormat.FormatString = "f2";
            this.spinEdit_LOffset.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEdit_LOffset.Properties.EditFormat.FormatString = "f2";
            this.spinEdit_LOffset.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEdit_LOffset.Size = new System.Drawing.Size(40, 20);
            this.spinEdit_LOffset.TabIndex = 15;
            // 
            // label8
            // 
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(81, 2);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(12, 13);
            this.label8.TabIndex = 38;
            this.label8.Text = "a*";
            // 
            // label9
            // 
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(158, 4);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(12, 13);
            this.label9.TabIndex = 39;
            this.label9.Text = "b*";
            // 
            // checkEditLCH
            // 
            this.checkEditLCH.Location = new System.Drawing.Point(5, 24);
            this.checkEditLCH.Name = "checkEditLCH";
            this.checkEditLCH.Properties.Caption = "";
            this.checkEditLCH.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.checkEditLCH.Properties.RadioGroupIndex = 27;
            this.checkEditLCH.Size = new System.Drawing.Size(25, 20);
            this.checkEditLCH.TabIndex = 51;
            this.checkEditLCH.TabStop = false;
            this.checkEditLCH.CheckedChanged += new System.EventHandler(this.radioGroupLab_LCh_SelectedIndexChanged);
            // 
            // checkEditLAB
            // 
            this.checkEditLAB.EditValue = true;
            this.checkEditLAB.Location = new System.Drawing.Point(5, 5);
            this.checkEditLAB.Name = "checkEditLAB";
            this.checkEditLAB.Properties.Caption = "";
            this.checkEditLAB.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.checkEditLAB.Properties.RadioGroupIndex = 27;
            this.checkEditLAB.Size = new System.Drawing.Size(25, 20);
            this.checkEditLAB.TabIndex = 50;
            this.checkEditLAB.CheckedChanged += new System.EventHandler(this.radioGroupLab_LCh_SelectedIndexChanged);
            // 
            // rangeValidator_OffsetC
            // 
            this.rangeValidator_OffsetC.ControlToValidate = this.spinEdit_COffset;
            this.rangeValidator_OffsetC.ErrorMessage = "-20 … 20";
            this.rangeValidator_OffsetC.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidator_OffsetC.Icon")));
            this.rangeValidator_OffsetC.MaximumValue = "20.0";
            this.rangeValidator_OffsetC.MinimumValue = "-20.0";
            this.rangeValidator_OffsetC.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // validator_OffsetL2
            // 
            this.validator_OffsetL2.ControlToValidate = this.spinEdit_LOffset2;
            this.validator_OffsetL2.ErrorMessage = "-20 … 20";
            this.validator_OffsetL2.Icon = ((System.Drawing.Icon)(resources.GetObject("validator_OffsetL2.Icon")));
            this.validator_OffsetL2.MaximumValue = "20.0";
            this.validator_OffsetL2.MinimumValue = "-20.0";
            this.validator_OffsetL2.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidator_Offsetb
            // 
            this.rangeValidator_Offsetb.ControlToValidate = this.spinEdit_bOffset;
            this.rangeValidator_Offsetb.ErrorMessage = "-20 … 20";
            this.rangeValidator_Offsetb.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidator_Offsetb.Icon")));
            this.rangeValidator_Offsetb.MaximumValue = "20.0";
            this.rangeValidator_Offsetb.MinimumValue = "-20.0";
            this.rangeValidator_Offsetb.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidator_Offseta
            // 
            this.rangeValidator_Offseta.ControlToValidate = this.spinEdit_aOffset;
            this.rangeValidator_Offseta.ErrorMessage = "-20 … 20";
            this.rangeValidator_Offseta.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidator_Offseta.Icon")));
            this.rangeValidator_Offseta.MaximumValue = "20.0";
            this.rangeValidator_Offseta.MinimumValue = "-20.0";
            this.rangeValidator_Offseta.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // validator_OffsetL1
            // 
            this.validator_OffsetL1.ControlToValidate = this.spinEdit_LOffset;
            this.validator_OffsetL1.ErrorMessage = "-20 … 20";
            this.validator_OffsetL1.Icon = ((System.Drawing.Icon)(resources.GetObject("validator_OffsetL1.Icon")));
            this.validator_OffsetL1.MaximumValue = "20.0";
            this.validator_OffsetL1.MinimumValue = "-20.0";
            this.validator_OffsetL1.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidator_Offseth
            // 
            this.rangeValidator_Offseth.ControlToValidate = this.spinEdit_hOffset;
            this.rangeValidator_Offseth.ErrorMessage = "-40 … 40";
            this.rangeValidator_Offseth.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidator_Offseth.Icon")));
            this.rangeValidator_Offseth.MaximumValue = "40.0";
            this.rangeValidator_Offseth.MinimumValue = "-40.0";
            this.rangeValidator_Offseth.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // containerValidator
            // 
            this.containerValidator.ContainerToValidate = this;
            // 
            // OffsetInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlOffset);
            this.Name = "OffsetInputControl";
            this.Size = new System.Drawing.Size(261, 90);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOffset)).EndInit();
            this.panelControlOffset.ResumeLayout(false);
            this.panelControlOffset.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_GlossOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLCH)).EndInit();
            this.panelLCH.ResumeLayout(false);
            this.panelLCH.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_hOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LOffset2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_COffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLAB)).EndInit();
            this.panelLAB.ResumeLayout(false);
            this.panelLAB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_bOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_aOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLCH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLAB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_OffsetC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offsetb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offseta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offseth)).EndInit();
            this.ResumeLayout(false);

      }

      private System.ComponentModel.IContainer components;

      private DevExpress.XtraEditors.PanelControl panelControlOffset;
      private LabelControl label7;
      private LabelControl label10;
      private LabelControl label11;
      private LabelControl label9;
      internal SpinEdit spinEdit_COffset;
      private LabelControl label8;
      internal SpinEdit spinEdit_LOffset;
      internal SpinEdit spinEdit_aOffset;
      private LabelControl label1;
      internal SpinEdit spinEdit_bOffset;
      internal SpinEdit spinEdit_LOffset2;
      internal SpinEdit spinEdit_hOffset;


      private Selratia.Ui.Validators.RangeValidator rangeValidator_OffsetC;
      private Selratia.Ui.Validators.RangeValidator validator_OffsetL2;
      private Selratia.Ui.Validators.RangeValidator rangeValidator_Offsetb;
      private Selratia.Ui.Validators.RangeValidator rangeValidator_Offseta;
      private Selratia.Ui.Validators.RangeValidator validator_OffsetL1;
      private Selratia.Ui.Validators.RangeValidator rangeValidator_Offseth;

      /// <summary>
      /// Its ContainerToValidate is this control, and IsValid enumerates the validators it returns.
      /// </summary>
      internal Selratia.Ui.Validators.ContainerValidator containerValidator;
      #endregion Codigo Generado - no debiera modificarse por el programador...

      private CheckEdit checkEditLAB;
      private CheckEdit checkEditLCH;
      private PanelControl panelLAB;
      private PanelControl panelLCH;
      private LabelControl label12;
      /// <summary>
      /// Used in both modes; it is unaffected by the mode handler.
      /// </summary>
      internal SpinEdit spinEdit_GlossOffset;
   }
}
