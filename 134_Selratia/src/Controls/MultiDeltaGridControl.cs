/*
 * Stacks one DeltaGridControl per illuminant/observer condition in a one-column TableLayoutPanel.
 * It keeps its own copy of every shared setting, so grids built later start with the same values.
 * Each setter stores its value and then forwards it to the grids that exist now.
 * SetCoordCalcConditions discards the old grids and builds a new set from the stored values. The
 * RecipeSequence setter fills the shared settings from a recipe sequence and builds the grids
 * last. BeginInit and EndInit bracket a batch of changes, pass through to the grids, and finish
 * any grid built during the batch.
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
    /// The colour differences under several illuminant/observer conditions: one delta grid per
    /// condition, stacked. The samples, delta type, weights and precision go to every grid.
    /// </summary>
    public class MultiDeltaGridControl : XtraUserControl, ISupportInitialize
    {
        /// <summary>
        /// The panel has one column at 100 percent; rows are created per condition in
        /// SetCoordCalcConditions.
        /// </summary>
        private readonly TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();
        /// <summary>
        /// Holds the grids in row order. PrintTables and every forwarding setter walk this list, so
        /// it must always match the panel's rows.
        /// </summary>
        private readonly List<DeltaGridControl> deltaGrids = new List<DeltaGridControl>();
        private IDependentStandard target;
        private ISample physical;
        private ISample substrate;
        private ISample predicted;
        private DELTA_TYPE deltaType;
        /// <summary>
        /// These start values match the DefaultValue attributes on the properties, so the designer
        /// does not serialize them while they are unchanged.
        /// </summary>
        private int precisionColorimetry = 2;
        private double k1 = 1;
        private double k2 = 1;
        private double k3 = 1;
        private bool showSpecialLchValues;
        /// <summary>
        /// True between BeginInit and EndInit. Grids built during that time stay in init state
        /// until EndInit finishes them.
        /// </summary>
        private bool inInit;

        public MultiDeltaGridControl()
        {
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Controls.Add(tableLayoutPanel);
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDependentStandard Target
        {
            get => target;
            set
            {
                // The field is what future grids receive; the forwarding below reaches only the
                // grids that exist now.
                target = value;
                deltaGrids.ForEach(g => g.Target = value);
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
                deltaGrids.ForEach(g => g.Physical = value);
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
                deltaGrids.ForEach(g => g.Substrate = value);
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
                deltaGrids.ForEach(g => g.Predicted = value);
            }
        }

        [DefaultValue(DELTA_TYPE.CIELab)]
        public DELTA_TYPE DeltaType
        {
            get => deltaType;
            set
            {
                deltaType = value;
                deltaGrids.ForEach(g => g.DeltaType = value);
            }
        }

        [DefaultValue(2)]
        public int PrecisionColorimetry
        {
            get => precisionColorimetry;
            set
            {
                precisionColorimetry = value;
                deltaGrids.ForEach(g => g.PrecisionColorimetry = value);
            }
        }

        [DefaultValue(1)]
        public double K1
        {
            get => k1;
            set
            {
                k1 = value;
                deltaGrids.ForEach(g => g.K1 = value);
            }
        }

        [DefaultValue(1)]
        public double K2
        {
            get => k2;
            set
            {
                k2 = value;
                deltaGrids.ForEach(g => g.K2 = value);
            }
        }

        [DefaultValue(1)]
        public double K3
        {
            get => k3;
            set
            {
                k3 = value;
                deltaGrids.ForEach(g => g.K3 = value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowSpecialLchValues
        {
            get => showSpecialLchValues;
            set
            {
                showSpecialLchValues = value;
                deltaGrids.ForEach(g => g.ShowSpecialLchValues = value);
            }
        }

        /// <summary>Shows one delta grid for each condition, in order, in equal rows.</summary>
        public void SetCoordCalcConditions(ICollection<ICoordCalcCondition> coordCalcConditions)
        {
            // Layout is suspended while rows and controls are rebuilt, so the panel lays out only
            // once, at ResumeLayout.
            tableLayoutPanel.SuspendLayout();
            tableLayoutPanel.Controls.Clear();
            tableLayoutPanel.RowStyles.Clear();
            // The old grids are disposed only after the panel has released them. The list is then
            // emptied so that no setter forwards to a disposed grid.
            deltaGrids.ForEach(g => g.Dispose());
            deltaGrids.Clear();

            foreach (ICoordCalcCondition coordCalcCondition in coordCalcConditions)
            {
                var grid = new DeltaGridControl();
                // Each grid is built inside BeginInit so the settings below are applied as one
                // batch. Its EndInit comes only after it sits in the panel.
                grid.BeginInit();
                grid.Dock = DockStyle.Fill;
                grid.DeltaType = deltaType;
                grid.PrecisionColorimetry = precisionColorimetry;
                grid.K1 = k1;
                grid.K2 = k2;
                grid.K3 = k3;
                grid.ShowSpecialLchValues = showSpecialLchValues;
                // The condition is the only per-grid value; every other value is the shared copy
                // held by this control.
                grid.CoordCalcCondition = coordCalcCondition;
                grid.Target = target;
                grid.Physical = physical;
                grid.Substrate = substrate;
                grid.Predicted = predicted;
                deltaGrids.Add(grid);
            }

            // With an empty collection RowCount becomes zero and the loop never runs, so the
            // percentage below is never divided by zero.
            tableLayoutPanel.RowCount = deltaGrids.Count;
            for (int i = 0; i < deltaGrids.Count; i++)
            {
                // Rows share the height equally. With 3 conditions, each row gets 100 / 3 = 33.33
                // percent.
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F / deltaGrids.Count));
                tableLayoutPanel.Controls.Add(deltaGrids[i], 0, i);
                // Inside an init batch the grid stays unfinished, and EndInit of this control
                // finishes it together with the others.
                if (!inInit)
                {
                    deltaGrids[i].EndInit();
                }
            }

            tableLayoutPanel.ResumeLayout();
        }

        /// <summary>
        /// Shows a whole recipe sequence: its target, physical and predicted sample, with the delta
        /// type and weights of its calculation parameters and one grid per light of them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.BusinessObject.RecipeSequenceImpl RecipeSequence
        {
            set
            {
                // Delta type and weights come only from the first entry of CalculationParameters,
                // so the sequence must have at least one entry.
                var calculationParameters = value.CalculationParametersBO;
                var parameters = calculationParameters.CalculationParameters[0];
                // Setting through the properties also updates the current grids, which
                // SetCoordCalcConditions then replaces with grids built from the stored values.
                DeltaType = (DELTA_TYPE)parameters.DeltaType;
                K1 = parameters.K1;
                K2 = parameters.K2;
                K3 = parameters.K3;
                Target = value.TargetSample;
                Physical = value.PhysicalSample;
                Predicted = value.PredictedSample;

                var coordCalcConditions = new List<ICoordCalcCondition>();
                // Each light becomes one condition made from its observer and illuminant, so the
                // grid rows follow the order of Light.
                foreach (var light in calculationParameters.Light)
                {
                    coordCalcConditions.Add(new Selratia.Colorimetry.CoordCalcConditionImpl(observer: light.Observer, illuminant: light.Illuminant));
                }
                SetCoordCalcConditions(coordCalcConditions);
            }
        }

        /// <summary>The print table of each delta grid, in the order of the conditions.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<Selratia.BusinessObject.PrintTable> PrintTables
        {
            get
            {
                // A new list is built on each call, so changing it does not affect the grids.
                var printTables = new List<Selratia.BusinessObject.PrintTable>();
                deltaGrids.ForEach(g => printTables.Add(g.PrintTable));
                return printTables;
            }
        }

        public void Clear()
        {
            // Only the grids' content is cleared; the grids and the stored settings remain.
            deltaGrids.ForEach(g => g.Clear());
        }

        public void BeginInit()
        {
            // The flag is set first so that grids built during the batch skip their own EndInit.
            inInit = true;
            deltaGrids.ForEach(g => g.BeginInit());
        }

        public void EndInit()
        {
            // Every grid gets its EndInit here, including grids built while the batch was open.
            inInit = false;
            deltaGrids.ForEach(g => g.EndInit());
        }
    }
}
