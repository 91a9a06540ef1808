using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Report
{
    /// <summary>
    /// Asks for the filter of a combined QC job report: a measurement date range and the
    /// standards to include. Both start out covering everything the given jobs hold, so OK
    /// without changes reports every sample.
    /// </summary>
    public class ReportFilterForm : Selratia.Controls.UI.RootForm2
    {
        private List<IJob> jobs;

        private Label labelStart;
        private DateTimePicker dateTimePickerStart;
        private Label labelEnd;
        private DateTimePicker dateTimePickerEnd;
        private Label labelStandards;
        private CheckedListBox checkedListBoxStandards;
        private Button buttonOk;
        private Button buttonCancel;

        public ReportFilterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The jobs to be combined. Setting them fills the standards list (each standard once,
        /// all checked) and sets the date range to the first and last measurement date of their
        /// physical samples.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IJob> Jobs
        {
            get { return jobs; }
            set
            {
                jobs = value;
                FillFromJobs();
            }
        }

        /// <summary>
        /// Start of the first chosen day.
        /// </summary>
        public DateTime Start => dateTimePickerStart.Value.Date;

        /// <summary>
        /// End of the last chosen day (the bound is inclusive).
        /// </summary>
        public DateTime End => dateTimePickerEnd.Value.Date.AddDays(1).AddTicks(-1);

        /// <summary>
        /// The OIDs of the checked standards.
        /// </summary>
        public ISet<Guid> SelectedStandards
        {
            get
            {
                ISet<Guid> oids = new HashSet<Guid>();
                foreach (StandardItem item in checkedListBoxStandards.CheckedItems)
                {
                    oids.Add(item.Oid);
                }
                return oids;
            }
        }

        private void FillFromJobs()
        {
            checkedListBoxStandards.Items.Clear();
            DateTime first = DateTime.MaxValue;
            DateTime last = DateTime.MinValue;
            ISet<Guid> added = new HashSet<Guid>();

            if (jobs != null)
            {
                foreach (IJob job in jobs)
                {
                    foreach (IDependentStandard standard in job.DependentStandardList)
                    {
                        if (added.Add(standard.OID))
                        {
                            checkedListBoxStandards.Items.Add(new StandardItem(standard.OID, standard.Name), true);
                        }

                        foreach (IResultSequence resultSequence in job.GetResult(standard).GetResultSequence(true, null))
                        {
                            ISample sample = resultSequence.PhysicalSample;
                            // Samples without a measurement date pass any date filter, so they do
                            // not widen the range.
                            if (sample != null && sample.MeasurementDate != DateTime.MinValue)
                            {
                                if (sample.MeasurementDate < first)
                                {
                                    first = sample.MeasurementDate;
                                }
                                if (sample.MeasurementDate > last)
                                {
                                    last = sample.MeasurementDate;
                                }
                            }
                        }
                    }
                }
            }

            if (first > last)
            {
                first = last = DateTime.Today;
            }
            dateTimePickerStart.Value = first.Date;
            dateTimePickerEnd.Value = last.Date;
        }

        private void InitializeComponent()
        {
            labelStart = new Label();
            dateTimePickerStart = new DateTimePicker();
            labelEnd = new Label();
            dateTimePickerEnd = new DateTimePicker();
            labelStandards = new Label();
            checkedListBoxStandards = new CheckedListBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            SuspendLayout();

            labelStart.AutoSize = true;
            labelStart.Location = new System.Drawing.Point(12, 15);
            labelStart.Name = "labelStart";
            labelStart.Text = LiteralsResx.DATE_PICKER_AFTER;

            dateTimePickerStart.Format = DateTimePickerFormat.Short;
            dateTimePickerStart.Location = new System.Drawing.Point(120, 12);
            dateTimePickerStart.Name = "dateTimePickerStart";
            dateTimePickerStart.Size = new System.Drawing.Size(150, 20);

            labelEnd.AutoSize = true;
            labelEnd.Location = new System.Drawing.Point(12, 41);
            labelEnd.Name = "labelEnd";
            labelEnd.Text = LiteralsResx.DATE_PICKER_BEFORE;

            dateTimePickerEnd.Format = DateTimePickerFormat.Short;
            dateTimePickerEnd.Location = new System.Drawing.Point(120, 38);
            dateTimePickerEnd.Name = "dateTimePickerEnd";
            dateTimePickerEnd.Size = new System.Drawing.Size(150, 20);

            labelStandards.AutoSize = true;
            labelStandards.Location = new System.Drawing.Point(12, 70);
            labelStandards.Name = "labelStandards";
            labelStandards.Text = LiteralsResx.STANDARDS;

            checkedListBoxStandards.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBoxStandards.CheckOnClick = true;
            checkedListBoxStandards.Location = new System.Drawing.Point(12, 88);
            checkedListBoxStandards.Name = "checkedListBoxStandards";
            checkedListBoxStandards.Size = new System.Drawing.Size(360, 184);

            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new System.Drawing.Point(216, 282);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(75, 23);
            buttonOk.Text = LiteralsResx.OK;

            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(297, 282);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.Text = LiteralsResx.CANCEL;

            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(384, 317);
            Controls.Add(labelStart);
            Controls.Add(dateTimePickerStart);
            Controls.Add(labelEnd);
            Controls.Add(dateTimePickerEnd);
            Controls.Add(labelStandards);
            Controls.Add(checkedListBoxStandards);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ReportFilterForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = LiteralsResx.Filter;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// A standard as the list shows it: by name, keeping its OID.
        /// </summary>
        private sealed class StandardItem
        {
            public StandardItem(Guid oid, string name)
            {
                Oid = oid;
                Name = name;
            }

            public Guid Oid { get; }

            public string Name { get; }

            public override string ToString() => Name;
        }
    }
}
