/*
 * A WinForms user control that pairs a shade preview with an illuminant picker and an optional
 * observer picker, and shows the preview's default L, a, b, C and h coordinates in read-only text
 * boxes. The write-only sample properties pass their values to the preview and then refresh the
 * numbers. Changing the illuminant or observer builds a condition from the editors, gives it to
 * the preview and refreshes. Only illuminant changes raise IlluminantObserverChanged. The inInit
 * flag is set in the constructor and between BeginInit and EndInit, and it stops both refreshing
 * and the change handlers until EndInit runs one refresh.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;


using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Colorimetry;
using Selratia.Domain.Computation;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Controls
{
    public class LightBoothControl : DevExpress.XtraEditors.XtraUserControl, ISupportInitialize
    {
        public event IlluminantObserverChangedEventHandler IlluminantObserverChanged;

        /// <summary>
        /// While true, UpdateView and both selection handlers do nothing, so the defaults set in
        /// the constructor are not pushed into the preview.
        /// </summary>
        private bool inInit;
        private bool showObserverChooser;
        private DELTA_TYPE deltaType;
        /// <summary>
        /// Number of decimals in the "f" format used for every displayed coordinate.
        /// </summary>
        private int precisionColorimetry = 2;

        private System.ComponentModel.IContainer components;
        internal DevExpress.XtraEditors.LookUpEdit lookUpEditLight;
        internal DevExpress.XtraEditors.RadioGroup radioGroupObserver;
        private DevExpress.XtraEditors.LabelControl labelControlLight;
        private DevExpress.XtraEditors.LabelControl labelControlObserver;
        private ColormatchShadePreview colormatchShadePreview;
        private DevExpress.XtraEditors.TextEdit textEditL;
        private DevExpress.XtraEditors.TextEdit textEdita;
        private DevExpress.XtraEditors.TextEdit textEditb;
        private DevExpress.XtraEditors.TextEdit textEditC;
        private DevExpress.XtraEditors.TextEdit textEdith;
        private DevExpress.XtraEditors.LabelControl labelL;
        private DevExpress.XtraEditors.LabelControl labelh;
        private DevExpress.XtraEditors.LabelControl labelC;
        private DevExpress.XtraEditors.LabelControl labelb;
        private DevExpress.XtraEditors.LabelControl labela;
      
        public LightBoothControl()
        {
            InitializeComponent();

            inInit = true;

            // The list needs at least one entry, because the first one becomes the initial
            // selection.
            string[] illuminants = new LightFactory().GetActiveIlluminants();
            lookUpEditLight.Properties.DataSource = illuminants;
            lookUpEditLight.EditValue = illuminants[0];
            // EditValue takes the radio item's value rather than its index, so 10 selects the
            // "10°" item.
            radioGroupObserver.EditValue = 10;

            inInit = false;
        }

        #region Public Methods

        /// <summary>
        /// Refreshes the preview before reading its default coordinates. If the preview returns
        /// null, the text boxes keep whatever they showed before.
        /// </summary>
        public void UpdateView()
        {
            if (inInit || DesignMode)
                return;

            colormatchShadePreview.UpdateView();

            ColorAndCoords colorAndCoords = colormatchShadePreview.GetDefaultColorAndCoords();
            if (colorAndCoords != null)
            {
                // For example, a precision of 2 gives "f2", so 12.3456 is shown as "12.35".
                string format = "f" + precisionColorimetry.ToString();
                // Hunter swaps only L, a and b for their Hunter values. C and h always come from
                // the same CIE row.
                if (deltaType == DELTA_TYPE.Hunter)
                {
                    textEditL.Text = colorAndCoords.CoordinateRow.L_hunter.ToString(format);
                    textEdita.Text = colorAndCoords.CoordinateRow.a_hunter.ToString(format);
                    textEditb.Text = colorAndCoords.CoordinateRow.b_hunter.ToString(format);
                }
                else
                {
                    textEditL.Text = colorAndCoords.CoordinateRow.L.ToString(format);
                    textEdita.Text = colorAndCoords.CoordinateRow.a.ToString(format);
                    textEditb.Text = colorAndCoords.CoordinateRow.b.ToString(format);
                }
                textEditC.Text = colorAndCoords.CoordinateRow.C.ToString(format);
                textEdith.Text = colorAndCoords.CoordinateRow.h.ToString(format);
            }
        }

        /// <summary>
        /// Each of these setters refreshes at once, so assigning several in a row refreshes several
        /// times unless the assignments are wrapped in BeginInit and EndInit.
        /// </summary>
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDependentStandard Target
        {
            set
            {
                colormatchShadePreview.Target = value;
                UpdateView();
            }
        }

        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ISample Physical
        {
            set
            {
                colormatchShadePreview.Physical = value;
                UpdateView();
            }
        }
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ISample Substrate
        {
            set
            {
                colormatchShadePreview.Substrate = value;
                UpdateView();
            }
        }

        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ISample Predicted
        {
            set
            {
                colormatchShadePreview.Predicted = value;
                UpdateView();
            }
        }

        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ICoordCalcCondition CoordCalcCondition
        {
            get
            {
                // Null editors fall back to the global defaults. When the preview already has a
                // condition, that same object is returned with its Observer and Illuminant
                // overwritten, so reading this property changes the preview's condition in place.
                // A new object is created only when the preview has none.
                int observer = (radioGroupObserver.EditValue == null) ? (int)ColorimetryGlobals.OBSERVER : (int)radioGroupObserver.EditValue;
                string illuminant = (lookUpEditLight.EditValue == null) ? ColorimetryGlobals.ILLUMINANT : lookUpEditLight.EditValue.ToString();
                ICoordCalcCondition coordCalcCondition = colormatchShadePreview.CoordCalcCondition;
                if (coordCalcCondition == null)
                    coordCalcCondition = new CoordCalcConditionImpl(observer, illuminant);
                coordCalcCondition.Observer = observer;
                coordCalcCondition.Illuminant = illuminant;
                return coordCalcCondition;
            }
            set
            {
                // The setter does nothing unless the illuminant or observer differs. It expects
                // both editors to hold values and value to be non-null. Setting the editors can
                // run their change handlers, so the preview may already hold a condition built
                // from the editors before the passed object is assigned last.
                if ((lookUpEditLight.EditValue.ToString() != value.Illuminant) || ((int)radioGroupObserver.EditValue != value.Observer))
                {
                    lookUpEditLight.EditValue = value.Illuminant;
                    radioGroupObserver.EditValue = value.Observer;
                    colormatchShadePreview.CoordCalcCondition = value;
                }
            }
        }

        [DefaultValue(2)]
        public int PrecisionColorimetry
        {
            [DebuggerStepThrough]
            get { return this.precisionColorimetry; }
            set
            {
                // Refreshes only on a real change, so setting the same precision again does not
                // redraw.
                if (this.precisionColorimetry != value)
                {
                    this.precisionColorimetry = value;
                    UpdateView();
                }
            }
        }

        [DefaultValue(DELTA_TYPE.CIELab)]
        public DELTA_TYPE DeltaType
        {
            [DebuggerStepThrough]
            get { return this.deltaType; }
            // No refresh happens here, so a new delta type only shows at the next UpdateView.
            [DebuggerStepThrough]
            set { this.deltaType = value; }
        }

        [DefaultValue(false)]
        public bool ShowObserverChooser
        {
            [DebuggerStepThrough]
            get { return this.showObserverChooser; }
            set 
            {
                if (value != this.showObserverChooser)
                {
                    this.showObserverChooser = value;
                    // Hiding the chooser hides only the radio group and its label. Its EditValue
                    // is still read by the CoordCalcCondition getter.
                    this.radioGroupObserver.Visible = this.showObserverChooser;
                    this.labelControlObserver.Visible = this.showObserverChooser;
                }
            }
        }

        public void Clear()
        {

        }

        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// The flag is set before the preview starts its own init. EndInit reverses this order: it
        /// finishes the preview, then clears the flag and refreshes once.
        /// </summary>
        public void BeginInit()
        {
            inInit = true;
            this.colormatchShadePreview.BeginInit();
        }

        public void EndInit()
        {
            this.colormatchShadePreview.EndInit();
            inInit = false;
            UpdateView();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Changing the observer updates the preview and the numbers but raises no
        /// IlluminantObserverChanged event.
        /// </summary>
        private void radioGroupObserver_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.inInit)
            {
                this.colormatchShadePreview.CoordCalcCondition = CoordCalcCondition;
                UpdateView();
            }
        }

        private void lookUpEditLight_EditValueChanged(object sender, EventArgs e)
        {
            if (!this.inInit)
            {
                // Captured before the preview is given the new condition so subscribers receive
                // the old and new values. The getter edits the preview's condition in place, so
                // the old observer and illuminant are held in a separate object.
                var currentVal = this.colormatchShadePreview.CoordCalcCondition;
                ICoordCalcCondition oldVal = (currentVal == null) ? null : new CoordCalcConditionImpl(currentVal.Observer, currentVal.Illuminant);
                this.colormatchShadePreview.CoordCalcCondition = CoordCalcCondition;
                UpdateView();
                if (IlluminantObserverChanged != null)
                {
                    // The new value is read back from the preview after the assignment, which in
                    // practice is the object the getter returned.
                    IlluminantObserverEventArgs eventArgs = new IlluminantObserverEventArgs(oldVal, this.colormatchShadePreview.CoordCalcCondition);
                    IlluminantObserverChanged(this, eventArgs);
                }
            }
        }

        #endregion

        #region Methods

        private void LightBoothControl_SizeChanged(object sender, EventArgs e)
        {
            // A coordinate row is hidden when its text box's bottom, less a 2-pixel allowance, is
            // not above the control's height. For example, with Height 60 and textEdith.Bottom 64,
            // 62 < 60 is false, so h and its label are hidden.
            this.labelh.Visible = this.textEdith.Bottom - 2 < this.Height;
            this.textEdith.Visible = this.textEdith.Bottom - 2 < this.Height;
            this.labelC.Visible = this.textEditC.Bottom - 2 < this.Height;
            this.textEditC.Visible = this.textEditC.Bottom - 2 < this.Height;
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, if one was created, then lets the base
            // control release the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightBoothControl));
            this.labelL = new DevExpress.XtraEditors.LabelControl();
            this.labelh = new DevExpress.XtraEditors.LabelControl();
            this.labelC = new DevExpress.XtraEditors.LabelControl();
            this.labelb = new DevExpress.XtraEditors.LabelControl();
            this.labela = new DevExpress.XtraEditors.LabelControl();
            this.lookUpEditLight = new DevExpress.XtraEditors.LookUpEdit();
            this.radioGroupObserver = new DevExpress.XtraEditors.RadioGroup();
            this.labelControlLight = new DevExpress.XtraEditors.LabelControl();
            this.labelControlObserver = new DevExpress.XtraEditors.LabelControl();
            this.textEditL = new DevExpress.XtraEditors.TextEdit();
            this.textEdita = new DevExpress.XtraEditors.TextEdit();
            this.textEditb = new DevExpress.XtraEditors.TextEdit();
            this.textEditC = new DevExpress.XtraEditors.TextEdit();
            this.textEdith = new DevExpress.XtraEditors.TextEdit();
            this.colormatchShadePreview = new ColormatchShadePreview();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupObserver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdita.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdith.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colormatchShadePreview)).BeginInit();
            this.SuspendLayout();
            // 
            // labelL
            // 
            resources.ApplyResources(this.labelL, "labelL");
            this.labelL.Name = "labelL";
            // 
            // labelh
            // 
            resources.ApplyResources(this.labelh, "labelh");
            this.labelh.Name = "labelh";
            // 
            // labelC
            // 
            resources.ApplyResources(this.labelC, "labelC");
            this.labelC.Name = "labelC";
            // 
            // labelb
            // 
            resources.ApplyResources(this.labelb, "labelb");
            this.labelb.Name = "labelb";
            // 
            // labela
            // 
            resources.ApplyResources(this.labela, "labela");
            this.labela.Name = "labela";
            // 
            // lookUpEditLight
            // 
            resources.ApplyResources(this.lookUpEditLight, "lookUpEditLight");
            this.lookUpEditLight.Name = "lookUpEditLight";
            this.lookUpEditLight.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.lookUpEditLight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lookUpEditLight.Properties.DropDownRows = 8;
            this.lookUpEditLight.Properties.Mask.EditMask = null;
            this.lookUpEditLight.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("lookUpEditLight.Properties.Mask.IgnoreMaskBlank")));
            this.lookUpEditLight.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("lookUpEditLight.Properties.Mask.SaveLiteral")));
            this.lookUpEditLight.Properties.NullText = resources.GetString("lookUpEditLight.Properties.NullText");
            this.lookUpEditLight.Properties.PopupFormMinSize = new System.Drawing.Size(78, 0);
            this.lookUpEditLight.Properties.PopupSizeable = false;
            this.lookUpEditLight.Properties.PopupWidth = 100;
            this.lookUpEditLight.Properties.ShowHeader = false;
            this.lookUpEditLight.EditValueChanged += new System.EventHandler(this.lookUpEditLight_EditValueChanged);
            // 
            // radioGroupObserver
            // 
            resources.ApplyResources(this.radioGroupObserver, "radioGroupObserver");
            this.radioGroupObserver.Name = "radioGroupObserver";
            this.radioGroupObserver.Properties.Columns = 1;
            this.radioGroupObserver.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "2°"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(10, "10°")});
            this.radioGroupObserver.SelectedIndexChanged += new System.EventHandler(this.radioGroupObserver_SelectedIndexChanged);
            // 
            // labelControlLight
            // 
            resources.ApplyResources(this.labelControlLight, "labelControlLight");
            this.labelControlLight.Name = "labelControlLight";
            // 
            // labelControlObserver
            // 
            resources.ApplyResources(this.labelControlObserver, "labelControlObserver");
            this.labelControlObserver.Name = "labelControlObserver";
            // 
            // textEditL
            // 
            resources.ApplyResources(this.textEditL, "textEditL");
            this.textEditL.Name = "textEditL";
            this.textEditL.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditL.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.textEditL.Properties.ReadOnly = true;
            // 
            // textEdita
            // 
            resources.ApplyResources(this.textEdita, "textEdita");
            this.textEdita.Name = "textEdita";
            this.textEdita.Properties.Appearance.Options.UseTextOptions = true;
            this.textEdita.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.textEdita.Properties.ReadOnly = true;
            // 
            // textEditb
            // 
            resources.ApplyResources(this.textEditb, "textEditb");
            this.textEditb.Name = "textEditb";
            this.textEditb.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditb.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.textEditb.Properties.ReadOnly = true;
            // 
            // textEditC
            // 
            resources.ApplyResources(this.textEditC, "textEditC");
            this.textEditC.Name = "textEditC";
            this.textEditC.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditC.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.textEditC.Properties.ReadOnly = true;
            // 
            // textEdith
            // 
            resources.ApplyResources(this.textEdith, "textEdith");
            this.textEdith.Name = "textEdith";
            this.textEdith.Properties.Appearance.Options.UseTextOptions = true;
            this.textEdith.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.textEdith.Properties.ReadOnly = true;
            // 
            // colormatchShadePreview
            // 
            resources.ApplyResources(this.colormatchShadePreview, "colormatchShadePreview");
            this.colormatchShadePreview.Horizontalnset = 0D;
            this.colormatchShadePreview.IgnoreOverBlack = true;
            this.colormatchShadePreview.Name = "colormatchShadePreview";
            this.colormatchShadePreview.ShowDetacher = false;
            this.colormatchShadePreview.VerticalInset = 0D;
            // 
            // LightBoothControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textEdith);
            this.Controls.Add(this.textEditC);
            this.Controls.Add(this.textEditb);
            this.Controls.Add(this.textEdita);
            this.Controls.Add(this.textEditL);
            this.Controls.Add(this.labela);
            this.Controls.Add(this.labelb);
            this.Controls.Add(this.labelC);
            this.Controls.Add(this.labelh);
            this.Controls.Add(this.labelL);
            this.Controls.Add(this.colormatchShadePreview);
            this.Controls.Add(this.labelControlObserver);
            this.Controls.Add(this.labelControlLight);
            this.Controls.Add(this.radioGroupObserver);
            this.Controls.Add(this.lookUpEditLight);
            this.MinimumSize = new System.Drawing.Size(200, 60);
            this.Name = "LightBoothControl";
            this.SizeChanged += new System.EventHandler(this.LightBoothControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditLight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupObserver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdita.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdith.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colormatchShadePreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
