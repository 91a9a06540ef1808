/*
 * Holds the two optional limit criteria of the QC report filter. Each criterion has a check box
 * that enables its combo box and makes the matching property return the current selection. The
 * illuminant/observer list is filled lazily, when the panel loads or when its owner calls
 * InitData.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Biz.Interfaces;

namespace Selratia.QC.QCReport
{
    /// <summary>
    /// Limit filter of the QC report: the illuminant/observer and the spectrum adjustment mode a
    /// limit must have. Each filter applies only while its check box is ticked; otherwise it is null
    /// and any limit passes.
    /// </summary>
    public class LimitFilterPanel : XtraUserControl
    {
        private GroupControl groupControlLimit;
        private CheckEdit checkEditIlluminantObserver;
        private ComboBoxEdit comboBoxEditIlluminantObserver;
        private CheckEdit checkEditSpectrumAdjustmentMode;
        private ComboBoxEdit comboBoxEditSpectrumAdjustmentMode;

        public LimitFilterPanel()
        {
            InitializeComponent();
            // The spectrum adjustment modes come from a fixed list and need no business objects,
            // so they are filled at construction.
            comboBoxEditSpectrumAdjustmentMode.Properties.Items.AddRange(SpectrumAdjustmentMode.AllSpectrumAdjustmentModes);
            // Sets both combo boxes enabled or disabled to match the initial state of the check
            // boxes.
            UpdateEnabling();
        }

        /// <summary>
        /// Fills the illuminant/observer list (both observers); skipped in the designer, where the
        /// business object factory cannot be reached.
        /// </summary>
        public void InitData()
        {
            // The item count guards against filling the list twice, since both OnLoad and the
            // owning filter page call this method.
            if (DesignMode || comboBoxEditIlluminantObserver.Properties.Items.Count > 0)
            {
                return;
            }
            var items = new List<object>();
            // Entries for OBSERVER._2 come first, then those for OBSERVER._10, all in one list.
            items.AddRange(ColibriBusinessObjectFactory.GetAllIlluminantList(OBSERVER._2));
            items.AddRange(ColibriBusinessObjectFactory.GetAllIlluminantList(OBSERVER._10));
            comboBoxEditIlluminantObserver.Properties.Items.AddRange(items.ToArray());
        }

        /// <summary>The illuminant/observer a limit must have, or null for any.</summary>
        public IIlluminantObserver IlluminantObserver
        {
            // A ticked box with no selection, or with a selection that is not an
            // IIlluminantObserver, also yields null.
            get { return checkEditIlluminantObserver.Checked ? comboBoxEditIlluminantObserver.SelectedItem as IIlluminantObserver : null; }
        }

        /// <summary>The spectrum adjustment mode a limit must have, or null for any.</summary>
        public SpectrumAdjustmentMode SpectrumAdjustmentModeAttribute
        {
            // As above, a missing or foreign selection also yields null.
            get { return checkEditSpectrumAdjustmentMode.Checked ? comboBoxEditSpectrumAdjustmentMode.SelectedItem as SpectrumAdjustmentMode : null; }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            InitData();
        }

        private void UpdateEnabling()
        {
            comboBoxEditIlluminantObserver.Enabled = checkEditIlluminantObserver.Checked;
            comboBoxEditSpectrumAdjustmentMode.Enabled = checkEditSpectrumAdjustmentMode.Checked;
        }

        /// <summary>
        /// Shared by both check boxes.
        /// </summary>
        private void checkEdit_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateEnabling();
        }

        /// <summary>
        /// Lays out the group and its four editors from resources. Both combo boxes are list-only,
        /// and the CheckedChanged events of the check boxes drive the enabling.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitFilterPanel));
            this.groupControlLimit = new DevExpress.XtraEditors.GroupControl();
            this.checkEditIlluminantObserver = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEditIlluminantObserver = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditSpectrumAdjustmentMode = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEditSpectrumAdjustmentMode = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLimit)).BeginInit();
            this.groupControlLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIlluminantObserver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditIlluminantObserver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSpectrumAdjustmentMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSpectrumAdjustmentMode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlLimit
            // 
            resources.ApplyResources(this.groupControlLimit, "groupControlLimit");
            this.groupControlLimit.Controls.Add(this.checkEditIlluminantObserver);
            this.groupControlLimit.Controls.Add(this.comboBoxEditIlluminantObserver);
            this.groupControlLimit.Controls.Add(this.checkEditSpectrumAdjustmentMode);
            this.groupControlLimit.Controls.Add(this.comboBoxEditSpectrumAdjustmentMode);
            this.groupControlLimit.Name = "groupControlLimit";
            // 
            // checkEditIlluminantObserver
            // 
            resources.ApplyResources(this.checkEditIlluminantObserver, "checkEditIlluminantObserver");
            this.checkEditIlluminantObserver.Name = "checkEditIlluminantObserver";
            this.checkEditIlluminantObserver.Properties.Caption = resources.GetString("checkEditIlluminantObserver.Properties.Caption");
            this.checkEditIlluminantObserver.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // comboBoxEditIlluminantObserver
            // 
            resources.ApplyResources(this.comboBoxEditIlluminantObserver, "comboBoxEditIlluminantObserver");
            this.comboBoxEditIlluminantObserver.Name = "comboBoxEditIlluminantObserver";
            this.comboBoxEditIlluminantObserver.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // checkEditSpectrumAdjustmentMode
            // 
            resources.ApplyResources(this.checkEditSpectrumAdjustmentMode, "checkEditSpectrumAdjustmentMode");
            this.checkEditSpectrumAdjustmentMode.Name = "checkEditSpectrumAdjustmentMode";
            this.checkEditSpectrumAdjustmentMode.Properties.Caption = resources.GetString("checkEditSpectrumAdjustmentMode.Properties.Caption");
            this.checkEditSpectrumAdjustmentMode.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // comboBoxEditSpectrumAdjustmentMode
            // 
            resources.ApplyResources(this.comboBoxEditSpectrumAdjustmentMode, "comboBoxEditSpectrumAdjustmentMode");
            this.comboBoxEditSpectrumAdjustmentMode.Name = "comboBoxEditSpectrumAdjustmentMode";
            this.comboBoxEditSpectrumAdjustmentMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // LimitFilterPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupControlLimit);
            this.Name = "LimitFilterPanel";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLimit)).EndInit();
            this.groupControlLimit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIlluminantObserver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditIlluminantObserver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSpectrumAdjustmentMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSpectrumAdjustmentMode.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
