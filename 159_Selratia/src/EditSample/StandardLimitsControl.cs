/*
 * Shows and edits the limits of a standard as one LimitControlContainer per limit, stacked
 * vertically in a scrollable panel, with an illuminant picker and a button for adding a limit.
 * UpdateData discards and rebuilds every container from the standard held by the StandardData
 * model. It runs again when a top-level model change arrives, a container's model changes, a limit
 * is added or the master's limits are copied. A standard that has limits but none of its own is
 * treated as using its master's limits: the containers are disabled, adding is blocked and a panel
 * offers to copy the master's limits. AcceptData pushes container edits back before a rebuild
 * throws the containers away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Controls.UI;
using Selratia.Domain.Computation;
using Selratia.EditSample.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Notification;

namespace Selratia.EditSample
{
    public class StandardLimitsControl : XtraUserControl, IStandardDataAccessor, INavigationBarControl, IReadOnly
    {
        private bool readOnly;
	    /// <summary>
	    /// Set while the containers are being laid out, so the SizeChanged events raised by that
	    /// layout do not start it again.
	    /// </summary>
	    bool withinSizeChangedEvent;
	    private Model.StandardData _standardData;
        private ISlot slot;
        private System.ComponentModel.IContainer components;
        private ScrollableDockControl limitsPanel;
        private SimpleButton addLimitButton;
        private PanelControl panelUsingMasterLimits;
        private LabelControl label1;
        private SimpleButton simpleButtonChange;
        private PanelControl panelAddLimit;
        private ComboBoxEdit comboBoxIlluminants;

        public StandardLimitsControl() : this(null)
        {
        }
        public StandardLimitsControl(SlotImpl slot)
        {
            //
            // Required for compat. Designer support
            //
            InitializeComponent();
            // The combo is filled once with the active illuminants; UpdateData only changes its
            // selection.
            comboBoxIlluminants.Properties.Items.AddRange(new LightFactory().GetActiveIlluminants());
	        this.slot = slot;
        }
        public void UpdateData()
        {            
            // True when the standard has limits but none of its own, meaning it shows the master
            // standard's limits and must not edit them here.
            bool dependent = Standard != null && !Standard.HasOwnLimits  && Standard.HasLimits;
            panelUsingMasterLimits.Visible = dependent;
            panelAddLimit.Enabled = !dependent;
            
            // Remove all controls
            while(limitsPanel.scrollableArea.Controls.Count > 0)
            {
                // Each old container is detached and disposed, so none is left behind after the
                // rebuild.
                Control c = limitsPanel.scrollableArea.Controls[0];
                limitsPanel.scrollableArea.Controls.RemoveAt(0);
                c.Dispose();
            }
            
            // Add controls with proper size and anchoring
            if (Standard == null) 
                return;
            
            IList<ILimit> limits = Standard.Limits;

	        ISet<string> illuminants = new HashSet<string>();
            
            foreach (ILimit limit in limits)
            {
		        // Illuminants that already have a limit are gathered so the picker can suggest one
		        // that is still free.
		        illuminants.Add(limit.IlluminantObserver.Illuminant);
                LimitControlContainer limitControlContainer = new LimitControlContainer(limit, slot);
                limitControlContainer.SetEnabled(!dependent);
                limitsPanel.scrollableArea.Controls.Add(limitControlContainer);
                // Any value change inside a container rebuilds the whole list through
                // Model_OnValueChanged.
                limitControlContainer.Model.OnValueChanged += Model_OnValueChanged;
                limitControlContainer.SizeChanged += LimitControlContainer_SizeChanged;
            }

	        // With combo items X, Y and Z and limits only on X, the count 1 is below 3, so the
	        // first free item, Y, is selected; when every item is used, the default illuminant is
	        // selected.
	        if (illuminants.Count < comboBoxIlluminants.Properties.Items.Count)
	        {
		        foreach (string item in comboBoxIlluminants.Properties.Items)
		        {
			        if (!illuminants.Contains(item))
			        {
				        comboBoxIlluminants.SelectedItem = item;
				        break;
			        }
		        }
	        }
	        else
	        {
		        comboBoxIlluminants.SelectedItem = ColorimetryGlobals.ILLUMINANT;
	        }
            // Lays out the new containers right away instead of waiting for a size event.
            LimitControlContainer_SizeChanged(this, null);
        }

	    void LimitControlContainer_SizeChanged(object sender, EventArgs e)
	    {
		    if(withinSizeChangedEvent)
			    return;
		    withinSizeChangedEvent = true;
                
		    const int margin = 4;
		    const int vertMargin = 20;
		    // With containers 50 and 30 high, they are placed at y 4 and 74, and the scroll height
		    // becomes 124.
		    int y = margin;
            foreach(Control c in limitsPanel.scrollableArea.Controls)
            {
                c.Location = new Point(margin, y);
                // Changing Width can raise SizeChanged on the container again, which the guard
                // above turns into a no-op.
                c.Width = limitsPanel.ScrollableAreaWidth - 2*margin;
                c.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                y += c.Height + vertMargin;
            }
            limitsPanel.MinimumScrollSize = new Size(0, y);
		    withinSizeChangedEvent = false;
	    }

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public bool ReadOnly
	    {
			get
			{
			    return readOnly;			
			}
            set
            {
                // Read-only disables the whole control rather than individual editors.
                Enabled = !value;
                readOnly = value;
            }
	    }

        public void UpdateVisibility()
        {
        }

        void Model_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            UpdateData();
        }

        ///<summary>Commits changes to Standard BO</summary>
        public void Save()
        {
            // Saves through the model, then notifies its listeners, including this control's own
            // handler.
            _standardData.Save();
            _standardData.FireValueChanged(Standard);
        }
        
        ///<summary>Updates data from controls</summary>
        public bool AcceptData()
        {
            if(Standard == null) 
                return true;

            // Each child is a LimitControlContainer because UpdateData adds nothing else; the
            // method returns true in every case.
            foreach (LimitControlContainer c in limitsPanel.scrollableArea.Controls)
            {
                c.AcceptData();
            }
            return true;
        }

        void AddLimitButton_Click(object sender, EventArgs e)
        {
            // Edits in the current containers are committed first, because UpdateData below
            // disposes them.
            AcceptData();

            if (Standard == null) 
                return;
            // The standard must be a SampleImpl for this cast to succeed; otherwise it throws.
            string illuminant = comboBoxIlluminants.SelectedItem.ToString();
            ((SampleImpl) Standard).AddLimit(illuminant);
            
            UpdateData();
        }

        public IList<Control> VisibilityControlledControls => null;
        public UserControl UserControl => this;

        /// <summary>
        /// Setter for StandardData which provides the model (interface) for the Standard
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Model.StandardData StandardData
        {
            get { return _standardData; }
            set
            {
                // The handler is moved from the old model to the new one, so a control never
                // listens to two models or subscribes twice.
                if (_standardData != null)
                    _standardData.OnValueChanged -= _standardData_OnValueChanged;

                _standardData = value;

                if (_standardData != null)
                    _standardData.OnValueChanged += _standardData_OnValueChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Unsubscribing even when disposing is false keeps the model from holding a reference
            // to this disposed control.
            if (_standardData != null) 
                _standardData.OnValueChanged -= _standardData_OnValueChanged;

            base.Dispose(disposing);
        }

        void _standardData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            // Only changes without a child rebuild the list; other changes leave the containers as
            // they are.
            if (ev.child == null)
            {
                UpdateData();
            }
        }
             
        /// <summary>
        /// The Standard the control acts upon
        /// </summary>
        public IStandard Standard
        {
            get
            {
                if (_standardData == null) return null;
                return _standardData.Standard;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISlot Slot
        {
            set
            {
                slot = value;
                
                // The new slot is passed to the existing containers; containers built later get it
                // from the field.
                foreach (Control c in limitsPanel.scrollableArea.Controls)
                {
	                (c as LimitControlContainer).Slot = slot;
                }
            }
        }

        private void simpleButtonChange_Click(object sender, EventArgs e)
        {
            // Without a standard or a master standard there is nothing to copy, so the click is
            // ignored.
            if (Standard == null || Standard.MasterStandard == null)
                return;

            Standard.CopyLimitsFromMasterStandard();
            UpdateData();
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardLimitsControl));
            this.limitsPanel = new ScrollableDockControl();
            this.addLimitButton = new SimpleButton();
            this.panelUsingMasterLimits = new PanelControl();
            this.simpleButtonChange = new SimpleButton();
            this.label1 = new LabelControl();
            this.panelAddLimit = new PanelControl();
            this.comboBoxIlluminants = new ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelUsingMasterLimits)).BeginInit();
            this.panelUsingMasterLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelAddLimit)).BeginInit();
            this.panelAddLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxIlluminants.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // limitsPanel
            // 
            resources.ApplyResources(this.limitsPanel, "limitsPanel");
            this.limitsPanel.Appearance.BackColor = Color.Transparent;
            this.limitsPanel.Appearance.Options.UseBackColor = true;
            this.limitsPanel.Name = "limitsPanel";
            // 
            // addLimitButton
            // 
            resources.ApplyResources(this.addLimitButton, "addLimitButton");
            this.addLimitButton.Name = "addLimitButton";
            this.addLimitButton.Click += new System.EventHandler(this.AddLimitButton_Click);
            // 
            // panelUsingMasterLimits
            // 
            this.panelUsingMasterLimits.Controls.Add(this.simpleButtonChange);
            this.panelUsingMasterLimits.Controls.Add(this.label1);
            resources.ApplyResources(this.panelUsingMasterLimits, "panelUsingMasterLimits");
            this.panelUsingMasterLimits.Name = "panelUsingMasterLimits";
            // 
            // simpleButtonChange
            // 
            resources.ApplyResources(this.simpleButtonChange, "simpleButtonChange");
            this.simpleButtonChange.Name = "simpleButtonChange";
            this.simpleButtonChange.Click += new System.EventHandler(this.simpleButtonChange_Click);
            // 
            // label1
            // 
            this.label1.Appearance.Font = new Font("Microsoft Sans Serif", 12F);
            this.label1.Appearance.ForeColor = Color.Gray;
            this.label1.Appearance.Options.UseFont = true;
            this.label1.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelAddLimit
            // 
            this.panelAddLimit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelAddLimit.Controls.Add(this.comboBoxIlluminants);
            this.panelAddLimit.Controls.Add(this.addLimitButton);
            resources.ApplyResources(this.panelAddLimit, "panelAddLimit");
            this.panelAddLimit.Name = "panelAddLimit";
            // 
            // comboBoxIlluminants
            // 
            resources.ApplyResources(this.comboBoxIlluminants, "comboBoxIlluminants");
            this.comboBoxIlluminants.Name = "comboBoxIlluminants";
            this.comboBoxIlluminants.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxIlluminants.Properties.Buttons"))))});
            this.comboBoxIlluminants.Properties.DropDownRows = 14;
            this.comboBoxIlluminants.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // StandardLimitsControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.panelUsingMasterLimits);
            this.Controls.Add(this.panelAddLimit);
            this.Controls.Add(this.limitsPanel);
            this.Name = "StandardLimitsControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.panelUsingMasterLimits)).EndInit();
            this.panelUsingMasterLimits.ResumeLayout(false);
            this.panelUsingMasterLimits.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelAddLimit)).EndInit();
            this.panelAddLimit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxIlluminants.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
