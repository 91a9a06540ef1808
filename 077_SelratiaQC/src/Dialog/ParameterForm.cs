/*
 * ParameterForm is a small modal dialog that stacks label and editor pairs into a two-column
 * table. UpdateParameter chooses which editors to build by matching a grid column name, fills them
 * from a QcDisplayData, shows the dialog owned by the caller's form, and writes the edited values
 * back only when the dialog closes with OK. Number editors are read through GetValue, which clamps
 * them into a fixed range. Each branch builds and disposes its own ParameterForm instance, so
 * editors and the row counter are never shared between two calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Sample;
using Selratia.Biz.Spectrum;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.QC.Model;
using Selratia.Spectrometer.Abstractions.Constants;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.QC.Dialog
{
	/// <summary>
	/// Rows are added from code after construction, so callers must call AddControl or
	/// AddNumberControl before ShowDialog.
	/// </summary>
	public class ParameterForm : RootForm2
    {
        /// <summary>
        /// Next free row in tableLayoutPanel; AddControl writes into this row and then increments
        /// it, and nothing resets it for the life of the form.
        /// </summary>
        private int line;
        private IContainer components;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private TableLayoutPanel tableLayoutPanel;

        public ParameterForm()
		{
			// Must run before any AddControl call, because it creates tableLayoutPanel and the OK
			// and Cancel buttons that the rows and the dialog result depend on.
			InitializeComponent();
            // Set icon.
            Icon = ImageLoader.Instance.GetQualityControlIcon();
        }

        /// <summary>
        /// Puts the label in column 0 and the control in column 1 of the current row, so call order
        /// sets row order: the first call fills row 0, the second row 1, and so on.
        /// </summary>
        public void AddControl(string labelText, Control control)
        {
            LabelControl label = new LabelControl();
            label.Text = labelText;
            // The label hugs the left of its cell while the editor fills its own cell, so editors
            // line up in column 1 whatever the label width.
            label.Dock = DockStyle.Left;
            control.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(label, 0, line);
            this.tableLayoutPanel.Controls.Add(control, 1, line);
            this.line++;
        }

        /// <summary>
        /// The button's DialogResult is set to OK in InitializeComponent, so the form's
        /// DialogResult is already OK here; Close only ends the modal loop, with a wait cursor
        /// until the form goes away.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Close();
        }

        /// <summary>
        /// Same as okButton_Click; the Cancel result comes from the button's DialogResult property,
        /// not from this handler.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Close();
        }

        /// <summary>
        /// Returns the CalcEdit so the caller can read its Value after ShowDialog; the starting
        /// text is whatever the caller's ToString produced for the current value.
        /// </summary>
        public CalcEdit AddNumberControl(string labelText, string textEditText)
        {
            CalcEdit result = new CalcEdit();
            result.Text = textEditText;
            this.AddControl(labelText, result);
            return result; 
        }

        /// <summary>
        /// Tests the column name against each known attribute name in turn, and only the first
        /// match builds a dialog. A name that matches nothing shows nothing and returns false. A
        /// true result means the user pressed OK and qcDisplayData was changed.
        /// </summary>
        public static bool UpdateParameter(Form form, string columnName, QcDisplayData qcDisplayData)
        {
            bool applyToSelected = false;
            Literals literals = Literals.Instance;
            // CMC weights: two number rows, each clamped to 0..100 when read back.
            if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dCMC))
            {
                ParameterForm parameterForm = new ParameterForm();
                CalcEdit cmc_l = parameterForm.AddNumberControl(literals.GetLiteral("dCMC_l"), qcDisplayData.CMC_l_.ToString());
                CalcEdit cmc_c = parameterForm.AddNumberControl(literals.GetLiteral("dCMC_c"), qcDisplayData.CMC_c_.ToString());

                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // GetValue clamps the entry, so typing 150 stores 100 and typing -5 stores 0.
                    qcDisplayData.CMC_l_ = GetValue(cmc_l, 0, 100);
                    qcDisplayData.CMC_c_ = GetValue(cmc_c, 0, 100);
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE94))
            {
                // The dE94 weights use three rows (kl, kc, kh), each clamped to 0..100 like the
                // CMC weights.
                ParameterForm parameterForm = new ParameterForm();
                CalcEdit kL = parameterForm.AddNumberControl(literals.GetLiteral("dE_94_kl"), qcDisplayData.E_94_kl_.ToString());
                CalcEdit kC = parameterForm.AddNumberControl(literals.GetLiteral("dE_94_kc"), qcDisplayData.E_94_kc_.ToString());
                CalcEdit kH = parameterForm.AddNumberControl(literals.GetLiteral("dE_94_kh"), qcDisplayData.E_94_kh_.ToString());

                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    qcDisplayData.E_94_kl_ = GetValue(kL, 0, 100);
                    qcDisplayData.E_94_kc_ = GetValue(kC, 0, 100);
                    qcDisplayData.E_94_kh_ = GetValue(kH, 0, 100);
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE00))
            {
                // Same three-weight pattern as dE94, but read from and written to the E_2000
                // fields.
                ParameterForm parameterForm = new ParameterForm();
                CalcEdit kL = parameterForm.AddNumberControl(literals.GetLiteral("dE_2000_kl"), qcDisplayData.E_2000_kl_.ToString());
                CalcEdit kC = parameterForm.AddNumberControl(literals.GetLiteral("dE_2000_kc"), qcDisplayData.E_2000_kc_.ToString());
                CalcEdit kH = parameterForm.AddNumberControl(literals.GetLiteral("dE_2000_kh"), qcDisplayData.E_2000_kh_.ToString());
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    qcDisplayData.E_2000_kl_ = GetValue(kL, 0, 100);
                    qcDisplayData.E_2000_kc_ = GetValue(kC, 0, 100);
                    qcDisplayData.E_2000_kh_ = GetValue(kH, 0, 100);
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityLambdaMax))
            {
                ParameterForm parameterForm = new ParameterForm();
                CalcEdit definedWavelength = parameterForm.AddNumberControl(literals.GetLiteral("DefinedWavelength"), qcDisplayData.DefinedWavelength.ToString());
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // Clamped to 300..900 first, then cast to int, which truncates: 250 becomes
                    // 300, and 512.7 becomes 512.
                    qcDisplayData.DefinedWavelength = (int)GetValue(definedWavelength, 300, 900);
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism1))
            {
                ParameterForm parameterForm = new ParameterForm();
                // Observer selection is hidden, so only the illuminant part of the condition is
                // offered; the control starts from the stored MetamerismLight1.
                IlluminantControl illuminantControlM1 = new IlluminantControl();
                illuminantControlM1.ObserverVisible = false;
                illuminantControlM1.CoordCalcCondition = qcDisplayData.MetamerismLight1;
                parameterForm.AddControl(literals.GetLiteral("MetamerismIlluminant1"), illuminantControlM1);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // The edited condition is read back through
                    // IlluminantModel.CoordCalcCondition, not from the property that was set
                    // before showing.
                    qcDisplayData.MetamerismLight1 = illuminantControlM1.IlluminantModel.CoordCalcCondition;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism2))
            {
                ParameterForm parameterForm = new ParameterForm();
                // Same illuminant pattern as the first metamerism branch, but for
                // MetamerismLight2.
                IlluminantControl illuminantControlM1 = new IlluminantControl();
                illuminantControlM1.ObserverVisible = false;
                illuminantControlM1.CoordCalcCondition = qcDisplayData.MetamerismLight2;
                parameterForm.AddControl(literals.GetLiteral("MetamerismIlluminant2"), illuminantControlM1);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    qcDisplayData.MetamerismLight2 = illuminantControlM1.IlluminantModel.CoordCalcCondition;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ColorInconstancyIndex))
            {
                ParameterForm parameterForm = new ParameterForm();
                // Same illuminant pattern again, writing ColorInconstancyLight1.
                IlluminantControl illuminantControlM1 = new IlluminantControl();
                illuminantControlM1.ObserverVisible = false;
                illuminantControlM1.CoordCalcCondition = qcDisplayData.ColorInconstancyLight1;
                parameterForm.AddControl(literals.GetLiteral("ColorInconstancyIlluminant1"), illuminantControlM1);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    qcDisplayData.ColorInconstancyLight1 = illuminantControlM1.IlluminantModel.CoordCalcCondition;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName  == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.ColorDepthCorrectionFactor))
            {
                ParameterForm parameterForm = new ParameterForm();
                    
                LookUpEdit targetColorDepth = new LookUpEdit();
                targetColorDepth.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
                // The choices come from ALL_COLOR_DEPTH_LIST, and the stored TargetColorDepth is
                // preselected through EditValue.
                targetColorDepth.Properties.DataSource = ColorDepthLevel.ALL_COLOR_DEPTH_LIST;
                targetColorDepth.EditValue = qcDisplayData.TargetColorDepth;
                parameterForm.AddControl(literals.GetLiteral("TargetColorDepth"), targetColorDepth);
                        
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // EditValue is cast back to ColorDepthLevel, so the selected item must be an
                    // entry from the bound list.
                    qcDisplayData.TargetColorDepth = (ColorDepthLevel)targetColorDepth.EditValue;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SmartmatchDelta) || 
                     columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SmartmatchDelta) || 
                     columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SmartmatchDelta) ||
                     columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SmartmatchDelta))
            {
                ParameterForm parameterForm = new ParameterForm();
                    
                LookUpEdit smartmatchDeltaTypeControl = new LookUpEdit();
                smartmatchDeltaTypeControl.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
                smartmatchDeltaTypeControl.Properties.DataSource = SmartmatchDeltaType.ALL_SMARTMATCH_DELTA_TYPES;
                // Adds a single visible column bound to each item's DisplayName property, so the
                // dropdown shows that text for each delta type.
                smartmatchDeltaTypeControl.Properties.Columns.Add(new LookUpColumnInfo("DisplayName"));
                    
                smartmatchDeltaTypeControl.EditValue = qcDisplayData.SmartmatchDeltaType;
                parameterForm.AddControl(literals.GetLiteral("SmartmatchDeltaType"), smartmatchDeltaTypeControl);
                        
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // The selected item is cast back to SmartmatchDeltaType, one of
                    // ALL_SMARTMATCH_DELTA_TYPES.
                    qcDisplayData.SmartmatchDeltaType = (SmartmatchDeltaType)smartmatchDeltaTypeControl.EditValue;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == "SpectrumData")
            {
                ParameterForm parameterForm = new ParameterForm();
                // SpectrumData holds wavelengths separated by ';'. Empty pieces are skipped, so ""
                // or a trailing ';' adds nothing; for example "400;410;" gives {400, 410}. The set
                // drops duplicates, and a piece that is not an integer makes int.Parse throw.
                ISet<int> wavelengths = new HashSet<int>();
                foreach (string wavelengthStr in qcDisplayData.SpectrumData.Split(';'))
                {
                    if (!string.IsNullOrEmpty(wavelengthStr))
                    {
                        wavelengths.Add(int.Parse(wavelengthStr));
                    }
                }

                ScrollableDockControl sdc = new ScrollableDockControl();
                sdc.ShowHorizontalScroll = false;

                // One checkbox is made per value of this format, and the wavelength of box i is
                // FirstValue + i * Step.
                SpectrumFormat df = SpectrumFormat.R3801036;
                List<CheckEdit> cs = new List<CheckEdit>(df.ValuesCount);
                    
                int height = 0;
                for (int i = 0; i < df.ValuesCount; i++)
                {
                    CheckEdit cb = new CheckEdit();
                    int wavelength = df.FirstValue + i * df.Step; 
                    cb.Text = wavelength.ToString();
                    cb.EditValue = wavelength;
                    // A box starts checked only if its wavelength was in the stored string; stored
                    // wavelengths that match no box are not shown and are lost if OK is pressed.
                    cb.Checked = wavelengths.Contains(wavelength);
                        
                    // Boxes are stacked by hand: each goes at the running height, which then grows
                    // by the box height plus a 1 pixel gap.
                    cb.Location = new System.Drawing.Point(cb.Location.X, height);
                    height += cb.Height + 1;
                    cs.Add(cb);
                    sdc.scrollableArea.Controls.Add(cb);
                }
                // Setting the minimum height to the total stacked height keeps all boxes in the
                // scrollable area so the vertical scroll can reach them.
                sdc.scrollableArea.MinimumSize = new System.Drawing.Size(0, height);
                parameterForm.AddControl(literals.GetLiteral("SpectrumData"), sdc);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // Rebuilds the string in box order, each checked value followed by ';', then
                    // trims the end: checking 400 and 420 gives "400;420;" and stores "400;420".
                    // With nothing checked it stores "".
                    string result = "";
                    foreach (CheckEdit cb in cs)
                    {
                        if (cb.Checked)
                        {
                            result += cb.Text + ";";
                        }
                    }
                    qcDisplayData.SpectrumData = result.TrimEnd(';');
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.FilterStatus))
            {
                ParameterForm parameterForm = new ParameterForm();
                LookUpEdit filterStatus = new LookUpEdit();
                filterStatus.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
                // The choices are fixed to two strings, and the stored FilterStatus is
                // preselected.
                filterStatus.Properties.DataSource = new List<string>{ "StatusE", "StatusT" };
                filterStatus.EditValue = qcDisplayData.FilterStatus;
                parameterForm.AddControl(literals.GetLiteral("FilterStatus"), filterStatus);
                        
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // The selected string is written back unchanged.
                    qcDisplayData.FilterStatus = (string)filterStatus.EditValue;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityLambdaMaxRelativeMode))
            {
                // The four relative-mode branches are the same except for the boolean they read
                // and write: one checkbox in a row with an empty label.
                CheckEdit check = new CheckEdit();
                check.Text = literals.GetLiteral("FilterRelativeMode");
                check.Checked = qcDisplayData.DensityLambdaMaxRelativeMode;
                check.Top = 0;
                ParameterForm parameterForm = new ParameterForm();
                parameterForm.AddControl("", check);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // The checkbox state is stored only on OK, so Cancel leaves
                    // DensityLambdaMaxRelativeMode as it was.
                    qcDisplayData.DensityLambdaMaxRelativeMode = check.Checked;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityDinRelativeMode))
            {
                CheckEdit check = new CheckEdit();
                check.Text = literals.GetLiteral("FilterRelativeMode");
                check.Checked = qcDisplayData.DensityDinRelativeMode;
                check.Top = 0;
                ParameterForm parameterForm = new ParameterForm();
                parameterForm.AddControl("", check);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // Same pattern as the previous branch, writing DensityDinRelativeMode.
                    qcDisplayData.DensityDinRelativeMode = check.Checked;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoERelativeMode))
            {
                CheckEdit check = new CheckEdit();
                check.Text = literals.GetLiteral("FilterRelativeMode");
                check.Checked = qcDisplayData.DensityIsoERelativeMode;
                check.Top = 0;
                ParameterForm parameterForm = new ParameterForm();
                parameterForm.AddControl("", check);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // Same pattern, writing DensityIsoERelativeMode.
                    qcDisplayData.DensityIsoERelativeMode = check.Checked;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }
            else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoTRelativeMode))
            {
                CheckEdit check = new CheckEdit();
                check.Text = literals.GetLiteral("FilterRelativeMode");
                check.Checked = qcDisplayData.DensityIsoTRelativeMode;
                check.Top = 0;
                ParameterForm parameterForm = new ParameterForm();
                parameterForm.AddControl("", check);
                parameterForm.ShowDialog(form);
                if (parameterForm.DialogResult == DialogResult.OK)
                {
                    // Same pattern, writing DensityIsoTRelativeMode.
                    qcDisplayData.DensityIsoTRelativeMode = check.Checked;
                    applyToSelected = true;
                }
                parameterForm.Dispose();
            }

            // Stays false when no branch matched or the dialog was cancelled.
            return applyToSelected;
        }

        /// <summary>
        /// CalcEdit.Value is a decimal, so it is converted to double, capped at maxValue and then
        /// raised to minValue; a value already in range passes through unchanged.
        /// </summary>
        private static double GetValue(CalcEdit l, double minValue, double maxValue)
        {
            return Math.Max(Math.Min((double)l.Value, maxValue), minValue);
        }


		#region Windows Form Designer generated code
		
		/// <summary>
		/// Releases the designer container when it exists, then lets the base form release its
		/// controls, including the editors added by AddControl.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sizes, positions and texts come from the form's resources. AcceptButton and CancelButton
		/// link Enter and Esc to the two buttons, whose DialogResult values decide what
		/// UpdateParameter sees after ShowDialog.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // ParameterForm
            // 
            this.AcceptButton = this.okButton;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "ParameterForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
		}
		#endregion
	}
}
