/*
 * Lays out LightBoothControl instances side by side in a one-row TableLayoutPanel, with one
 * equal-width column per booth. It keeps the shared samples, delta type and precision, so booths
 * added later start with them. NumberOfLightBoots grows or shrinks the booth list from the end and
 * rebuilds the columns. SetCoordCalcConditions then gives each booth one condition, in order. A
 * light change in any booth is passed on through this control's IlluminantObserverChanged event,
 * and BeginInit/EndInit bracket a batch of changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Controls
{
    /// <summary>
    /// Several light booths side by side, each showing target, physical and predicted sample
    /// under its own illuminant/observer. The samples, delta type and precision go to every
    /// booth; the conditions are handed out one per booth.
    /// </summary>
    public class MultiLightBoothControl : XtraUserControl, ISupportInitialize
    {
        private readonly TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();
        /// <summary>
        /// Booths in column order. A booth's index here is both its column and the position of the
        /// condition it receives in SetCoordCalcConditions.
        /// </summary>
        private readonly List<LightBoothControl> lightBooths = new List<LightBoothControl>();
        private IDependentStandard target;
        private ISample physical;
        private ISample substrate;
        private ISample predicted;
        private DELTA_TYPE deltaType;
        private int precisionColorimetry = 2;
        /// <summary>
        /// True between BeginInit and EndInit. Booths added during that time are finished by
        /// EndInit instead of immediately.
        /// </summary>
        private bool inInit;

        /// <summary>Raised when the user picks another light in one of the booths.</summary>
        public event IlluminantObserverChangedEventHandler IlluminantObserverChanged;

        public MultiLightBoothControl()
        {
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.RowCount = 1;
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            Controls.Add(tableLayoutPanel);
            // This runs after the panel is added so the first booth lands in it. The control
            // therefore starts with one booth, matching DefaultValue(1).
            NumberOfLightBoots = 1;
        }

        /// <summary>How many booths are shown, in equal columns.</summary>
        [DefaultValue(1)]
        public int NumberOfLightBoots
        {
            get => lightBooths.Count;
            set
            {
                tableLayoutPanel.SuspendLayout();
                // Shrinking removes booths from the end, so the first booths and their conditions
                // stay. A value of zero or less removes all of them.
                while (lightBooths.Count > value)
                {
                    LightBoothControl booth = lightBooths[lightBooths.Count - 1];
                    lightBooths.RemoveAt(lightBooths.Count - 1);
                    // The handler is detached before disposal so the removed booth keeps no
                    // delegate pointing back at this control.
                    booth.IlluminantObserverChanged -= LightBooth_IlluminantObserverChanged;
                    tableLayoutPanel.Controls.Remove(booth);
                    booth.Dispose();
                }

                while (lightBooths.Count < value)
                {
                    // New booths get the stored shared values but no condition. Call
                    // SetCoordCalcConditions after raising the count.
                    var booth = new LightBoothControl();
                    booth.BeginInit();
                    booth.Dock = DockStyle.Fill;
                    booth.Target = target;
                    booth.Physical = physical;
                    booth.Substrate = substrate;
                    booth.Predicted = predicted;
                    booth.DeltaType = deltaType;
                    booth.PrecisionColorimetry = precisionColorimetry;
                    booth.IlluminantObserverChanged += LightBooth_IlluminantObserverChanged;
                    lightBooths.Add(booth);
                    if (!inInit)
                    {
                        booth.EndInit();
                    }
                }

                // Controls and column styles are rebuilt from scratch, so the columns always match
                // the list. With 4 booths, each column gets 100 / 4 = 25 percent.
                tableLayoutPanel.Controls.Clear();
                tableLayoutPanel.ColumnStyles.Clear();
                tableLayoutPanel.ColumnCount = lightBooths.Count;
                for (int i = 0; i < lightBooths.Count; i++)
                {
                    tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / lightBooths.Count));
                    tableLayoutPanel.Controls.Add(lightBooths[i], i, 0);
                }

                tableLayoutPanel.ResumeLayout();
            }
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDependentStandard Target
        {
            get => target;
            set
            {
                target = value;
                lightBooths.ForEach(b => b.Target = value);
            }
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Physical
        {
            get => physical;
            set
            {
                physical = value;
                lightBooths.ForEach(b => b.Physical = value);
            }
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Substrate
        {
            get => substrate;
            set
            {
                substrate = value;
                lightBooths.ForEach(b => b.Substrate = value);
            }
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Predicted
        {
            get => predicted;
            set
            {
                predicted = value;
                lightBooths.ForEach(b => b.Predicted = value);
            }
        }

        [DefaultValue(DELTA_TYPE.CIELab)]
        public DELTA_TYPE DeltaType
        {
            get => deltaType;
            set
            {
                deltaType = value;
                lightBooths.ForEach(b => b.DeltaType = value);
            }
        }

        [DefaultValue(2)]
        public int PrecisionColorimetry
        {
            get => precisionColorimetry;
            set
            {
                precisionColorimetry = value;
                lightBooths.ForEach(b => b.PrecisionColorimetry = value);
            }
        }

        /// <summary>
        /// Gives the booths the conditions in order, one each; booths beyond the conditions keep
        /// theirs.
        /// </summary>
        public void SetCoordCalcConditions(ICollection<ICoordCalcCondition> coordCalcConditions)
        {
            // Conditions are handed out by position. With 3 booths and 2 conditions, the third
            // booth keeps its old condition. With 2 booths and 3 conditions, the third condition
            // is dropped.
            int i = 0;
            foreach (ICoordCalcCondition coordCalcCondition in coordCalcConditions)
            {
                if (i >= lightBooths.Count)
                {
                    break;
                }

                lightBooths[i++].CoordCalcCondition = coordCalcCondition;
            }
        }

        public void Clear()
        {
            lightBooths.ForEach(b => b.Clear());
        }

        public void BeginInit()
        {
            inInit = true;
            // The flag is set first so booths added during the batch skip their own EndInit.
            lightBooths.ForEach(b => b.BeginInit());
        }

        public void EndInit()
        {
            inInit = false;
            // Every booth is finished here, including booths added while the batch was open.
            lightBooths.ForEach(b => b.EndInit());
        }

        private void LightBooth_IlluminantObserverChanged(object sender, IlluminantObserverEventArgs e)
        {
            // The booth that raised the event stays the sender, so handlers can tell which booth
            // changed.
            IlluminantObserverChanged?.Invoke(sender, e);
        }
    }
}
