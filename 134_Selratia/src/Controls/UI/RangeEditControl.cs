/*
 * Builds four label/SpinEdit pairs in one row at fixed positions and keeps a private LabRange that
 * the editors write into. Each editor's handler copies its value into the range and then shows the
 * value LabRange derives from it. That is the step size after a bound or step-count change, and
 * the step count after a step-size change. The updating flag stops these programmatic writes from
 * firing the handlers again, which would feed derived values back into the range. Range copies in
 * both directions, so callers never share the edited instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Localization.Abstractions;

namespace Selratia.Controls.UI
{
    /// <summary>
    /// Edits an evenly stepped range (LabRange): minimum, maximum, step size and number of steps in
    /// one row. Step size and number of steps follow each other as LabRange computes them; a
    /// changed bound keeps the number of steps and recomputes the step size.
    /// </summary>
    public class RangeEditControl : XtraUserControl
    {
        private readonly LabelControl labelMini;
        private readonly LabelControl labelMaxi;
        private readonly LabelControl labelStepSize;
        private readonly LabelControl labelNumberOfSteps;
        private readonly SpinEdit spinEditMini;
        private readonly SpinEdit spinEditMaxi;
        private readonly SpinEdit spinEditStepSize;
        private readonly SpinEdit spinEditNumberOfSteps;

        private LabRange range = new LabRange();

        /// <summary>Set while one editor writes the others, so their handlers do not write back.</summary>
        private bool updating;

        public RangeEditControl()
        {
            labelMini = new LabelControl { Text = Literals.Instance.GetLiteral("MIN") };
            labelMaxi = new LabelControl { Text = Literals.Instance.GetLiteral("MAX") };
            labelStepSize = new LabelControl { Text = Literals.Instance.GetLiteral("STEP_SIZE") };
            labelNumberOfSteps = new LabelControl { Text = Literals.Instance.GetLiteral("NUMBER_OF_STEPS") };
            spinEditMini = new SpinEdit { Name = "spinEditMini" };
            spinEditMaxi = new SpinEdit { Name = "spinEditMaxi" };
            spinEditStepSize = new SpinEdit { Name = "spinEditStepSize" };
            spinEditNumberOfSteps = new SpinEdit { Name = "spinEditNumberOfSteps" };
            // The step count is an integer, so its editor accepts no fractions.
            spinEditNumberOfSteps.Properties.IsFloatValue = false;

            SuspendLayout();
            // Each pair takes a 76-pixel column: the label at the top and the editor 16 pixels
            // below, 70 wide with a 6-pixel gap. Four pairs make the control 304 by 40 pixels.
            int x = 0;
            foreach (var pair in new (LabelControl label, SpinEdit spin)[]
                     {
                         (labelMini, spinEditMini), (labelMaxi, spinEditMaxi),
                         (labelStepSize, spinEditStepSize), (labelNumberOfSteps, spinEditNumberOfSteps)
                     })
            {
                pair.label.Location = new Point(x, 0);
                pair.spin.Location = new Point(x, 16);
                pair.spin.Width = 70;
                Controls.Add(pair.label);
                Controls.Add(pair.spin);
                x += 76;
            }
            Size = new Size(x, 40);
            Name = "RangeEditControl";
            ResumeLayout(false);

            // Handlers are attached after setup, so initialising the editors does not write into
            // the range.
            spinEditMini.EditValueChanged += SpinEditMini_EditValueChanged;
            spinEditMaxi.EditValueChanged += SpinEditMaxi_EditValueChanged;
            spinEditStepSize.EditValueChanged += SpinEditStepSize_EditValueChanged;
            spinEditNumberOfSteps.EditValueChanged += SpinEditNumberOfSteps_EditValueChanged;
        }

        [Browsable(false)]
        public SpinEdit SpinEditMini => spinEditMini;

        [Browsable(false)]
        public SpinEdit SpinEditMaxi => spinEditMaxi;

        [Browsable(false)]
        public SpinEdit SpinEditStepSize => spinEditStepSize;

        [Browsable(false)]
        public SpinEdit SpinEditNumberOfSteps => spinEditNumberOfSteps;

        /// <summary>
        /// The range the editors show. Getting returns a copy of the edited range; setting shows a
        /// copy of the given one (null shows an empty range).
        /// </summary>
        public LabRange Range
        {
            // The copy is built from Min, Max and Steps only, so its step size is whatever
            // LabRange derives from them.
            get => new LabRange(range.Min, range.Max, range.Steps);
            set
            {
                range = value == null ? new LabRange() : new LabRange(value.Min, value.Max, value.Steps);
                ShowRange();
            }
        }

        private void ShowRange()
        {
            // All four editors are written while the flag is set, so no handler changes the range
            // while it is being shown.
            updating = true;
            try
            {
                spinEditMini.Value = (decimal)range.Min;
                spinEditMaxi.Value = (decimal)range.Max;
                spinEditStepSize.Value = (decimal)range.StepSize;
                spinEditNumberOfSteps.Value = range.Steps;
            }
            finally
            {
                // Resetting in finally keeps the flag from staying set if a write throws;
                // otherwise every later user edit would be ignored.
                updating = false;
            }
        }

        private void SpinEditMini_EditValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // A changed bound keeps Steps, so only the step-size editor is refreshed.
            range.Min = (double)spinEditMini.Value;
            ShowStepSize();
        }

        private void SpinEditMaxi_EditValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            range.Max = (double)spinEditMaxi.Value;
            ShowStepSize();
        }

        private void SpinEditStepSize_EditValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // LabRange recomputes Steps from the new step size. The step-size editor keeps the
            // value the user typed.
            range.StepSize = (double)spinEditStepSize.Value;
            updating = true;
            try
            {
                spinEditNumberOfSteps.Value = range.Steps;
            }
            finally
            {
                updating = false;
            }
        }

        private void SpinEditNumberOfSteps_EditValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // The decimal value is cast to int, dropping any fractional part.
            range.Steps = (int)spinEditNumberOfSteps.Value;
            ShowStepSize();
        }

        private void ShowStepSize()
        {
            // The flag stops the step-size handler from writing this derived value back into the
            // range.
            updating = true;
            try
            {
                spinEditStepSize.Value = (decimal)range.StepSize;
            }
            finally
            {
                updating = false;
            }
        }
    }
}
