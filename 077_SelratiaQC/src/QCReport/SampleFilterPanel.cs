/*
 * Filter panel for QC report samples. It exposes the exclude-inactive and standards check states
 * and the sample name editor.
 */
namespace Selratia.QC.QCReport
{
    public partial class SampleFilterPanel : DevExpress.XtraEditors.XtraUserControl
    {
        public SampleFilterPanel()
        {
            InitializeComponent();
        }

        public bool ExcludeInactiveSamples
        {
            get
            {
                return checkBoxExcludeInactive.Checked;
            }
        }

        /// <summary>
        /// The control itself is returned, so callers can read or set its text.
        /// </summary>
        public DevExpress.XtraEditors.TextEdit TextEditSampleName
        {
            get
            {
                return textEditSampleName;
            }
        }

        public bool OnlyStandards
        {
            get
            {
                return checkBoxStandards.Checked;
            }
        }

        public System.Windows.Forms.CheckBox CheckBoxStandards
        {
            get
            {
                return checkBoxStandards;
            }
        }

        /// <summary>
        /// Checking Standards clears and locks the name field and unchecks and locks
        /// exclude-inactive. Unchecking unlocks both and sets exclude-inactive back to checked,
        /// whatever it was before.
        /// </summary>
        private void checkBoxStandards_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBoxStandards.Checked)
            {
                textEditSampleName.Text = "";
            }

            textEditSampleName.Enabled = !checkBoxStandards.Checked;
            checkBoxExcludeInactive.Checked = !checkBoxStandards.Checked;
            checkBoxExcludeInactive.Enabled = !checkBoxStandards.Checked;
        }
    }
}
