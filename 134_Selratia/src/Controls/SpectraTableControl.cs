/*
 * Shows the spectra of a target, any number of physical samples and a predicted sample in a
 * read-only DevExpress grid. The grid uses one of two layouts: one row per spectrum with a column
 * per X value, or one column per spectrum with a row per X value. Setting Target, Physical,
 * Predicted or RecipeSequence, or calling AddPhysicalSample or Clear, calls UpdateView. UpdateView
 * rebuilds the shared DataTable and every grid column from scratch, except during
 * BeginInit/EndInit or in design mode. The X axis comes from the first sample that has
 * measurements, checked in this order: the target (or its master standard), the first physical
 * sample, then the predicted sample. The other spectra are resampled to that length through
 * SpectrumHelper, and Y values are shown multiplied by 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.XtraGrid;
using System.Data;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using System.Linq;
using System.Text;

namespace Selratia.Controls
{
    public class SpectraTableControl : DetachableUserControl, ISupportInitialize
    {
        /// <summary>
        /// Can be null when no object factory is registered, so every use goes through the
        /// null-conditional operator.
        /// </summary>
        private readonly static IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger<SpectraTableControl>();

        // Track whether the control is inside a BeginInit/EndInit block
        private bool inInit = false;

        // Implement the properties inside the designer
        private IDependentStandard target = null;
        /// <summary>
        /// Like the other caption and name-flag fields, changing it does not refresh the grid; it
        /// only takes effect at the next UpdateView.
        /// </summary>
        private bool showTargetName = false;
        private string targetCaption;

        /// <summary>
        /// Slots may hold null after AddPhysicalSample pads the list; the AddSampleAs methods skip
        /// null entries when building the grid.
        /// </summary>
        private IList<ISample> physicals = null;
        private string physicalCaption;

        private ISample predicted = null;
        private bool showPredictedName = false;
        private string predictedCaption;

        /// <summary>
        /// One table serves both layouts: its columns and rows are cleared and rebuilt on every
        /// update, and it is rebound to the grid each time.
        /// </summary>
        private readonly DataTable dataTable;
        private readonly Literals literals;

        /// <summary>
        /// Chooses between UpdateViewSamplesAsRows and UpdateViewSamplesAsCols; the value is fixed
        /// at construction unless the SamplesAsRows setter is used.
        /// </summary>
        private bool samplesAsRows;
        private const bool SamplesAsRowsDefault = true;

        /// <summary>
        /// Decimals for spectral values; the first column, holding X values in the column layout,
        /// is always formatted with zero decimals.
        /// </summary>
        private int precisionSpectra = 1;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SpectraTableControl()
            : this(SamplesAsRowsDefault)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        public SpectraTableControl(bool showSamplesAsRows)
            : base()
        {
            // Set before InitializeComponent so the layout mode is known before any update can
            // run.
            this.samplesAsRows = showSamplesAsRows;
            InitializeComponent();

            // The table is created inside a DataSet and named "Table"; the grid binds to it later
            // through DataSource.
            var dataSet = new DataSet();
            this.dataTable = dataSet.Tables.Add("Table");
            // Default captions are localized literals; the designer DefaultValue strings on the
            // caption properties do not set these fields.
            this.literals = Literals.Instance;
            this.targetCaption = literals["TARGET"];
            this.physicalCaption = literals["SAMPLE"];
            this.predictedCaption = literals["RECIPE"];
        }

        #endregion Constructors

        #region ISupportInitialize Members

        /// <summary>
        /// While inInit is true, both layout updates return at once, so several property sets can
        /// be batched.
        /// </summary>
        public void BeginInit()
        {
            inInit = true;
        }

        /// <summary>
        /// Clears the flag before rebuilding, otherwise UpdateView would return without doing
        /// anything.
        /// </summary>
        public void EndInit()
        {
            inInit = false;
            UpdateView();
        }

        /// <summary>
        /// Take all samples off the view
        /// </summary>
        public void Clear()
        {
            // After all three are null, no sample supplies an X axis, so the rebuild leaves an
            // empty grid bound to an empty table.
            this.target = null;
            this.predicted = null;
            this.physicals = null;
            this.UpdateView();
        }


        #endregion ISupportInitialize Members

        #region Properties...

        #region Printing...

        /// <summary>
        /// Gets the PrintTable of this control
        /// </summary>
        [Browsable(false)]
        [Category("SpectraTableControl")]
        public PrintTable PrintTable => gridViewSpectraTable.PrintTable;
        #endregion Printing...

        /// <summary>
        /// Gets or sets the Target to display
        /// </summary>
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Category("SpectraTableControl")]
        public IDependentStandard Target
        {
            [DebuggerStepThrough]
            get
            {
                return target;
            }
            [DebuggerStepThrough]
            set
            {
                // Each set rebuilds the whole grid; wrap several sets in BeginInit/EndInit to
                // rebuild once.
                target = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Gets or sets display whether the target name
        /// </summary>
        [Category("SpectraTableControl"), DefaultValue(false)]
        public bool ShowTargetName
        {
            [DebuggerStepThrough]
            get
            {
                return showTargetName;
            }
            [DebuggerStepThrough]
            set
            {
                showTargetName = value;
            }
        }

        /// <summary>
        /// Gets the number of rows displayed
        /// </summary>
        public int RowCount => gridViewSpectraTable?.RowCount ?? 0;

        /// <summary>
        /// We support a BaseSample list, however, to reduce the ability to reduce untyped classes
        /// that user might change we use the standard ISample
        /// </summary>
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Category("SpectraTableControl")]
        public ISample Physical
        {
            [DebuggerStepThrough]
            set
            {
                // Ensures slot 0 exists, creating the list if needed, so setting Physical replaces
                // only the first physical sample and keeps any others.
                MakePhysicalsLargeEnough(0);
                physicals[0] = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Pads the list with nulls up to index; for example AddPhysicalSample(s, 2) on an empty
        /// list gives [null, null, s], and the two null slots draw nothing.
        /// </summary>
        public void AddPhysicalSample(ISample sample, int index)
        {
            MakePhysicalsLargeEnough(index);
            physicals[index] = sample;
            UpdateView();
        }

        /// <summary>
        /// Despite the parameter name, this guarantees Count &gt; capacity, meaning the argument is
        /// a valid index afterwards, not a size.
        /// </summary>
        private void MakePhysicalsLargeEnough(int capacity)
        {
            if (physicals == null)
            {
                physicals = new List<ISample>();
            }
            while (physicals.Count <= capacity)
            {
                physicals.Add(null);
            }
        }

        /// <summary>
        /// We support a BaseSample list, however, to reduce the ability to reduce untyped classes
        /// that user might change we use the standard ISample
        /// </summary>
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Category("SpectraTableControl")]
        public ISample Predicted
        {
            [DebuggerStepThrough]
            set
            {
                // Replaces the single predicted sample and triggers a full rebuild.
                predicted = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Gets or sets display whether the predicted name
        /// </summary>
        [Category("SpectraTableControl"), DefaultValue(false)]
        public bool ShowPredictedName
        {
            [DebuggerStepThrough]
            get
            {
                return showPredictedName;
            }
            [DebuggerStepThrough]
            set
            {
                showPredictedName = value;
            }
        }

        /// <summary>
        /// Gets or sets the caption for target values
        /// </summary>
        [DefaultValue("Target"), Category("SpectraTableControl")]
        public string TargetCaption
        {
            [DebuggerStepThrough]
            get
            {
                return targetCaption;
            }
            [DebuggerStepThrough]
            set
            {
                targetCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets the caption for physical values
        /// </summary>
        [DefaultValue("Sample"), Category("SpectraTableControl")]
        public string PhysicalCaption
        {
            [DebuggerStepThrough]
            get
            {
                return physicalCaption;
            }
            [DebuggerStepThrough]
            set
            {
                physicalCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets the caption for predicted values
        /// </summary>
        [DefaultValue("Recipe"), Category("SpectraTableControl")]
        public string PredictedCaption
        {
            [DebuggerStepThrough]
            get
            {
                return predictedCaption;
            }
            [DebuggerStepThrough]
            set
            {
                predictedCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of decimals to display for spectra
        /// </summary>
        [DefaultValue(2), Category("SpectraTableControl")]
        public int PrecisionSpectra
        {
            [DebuggerStepThrough]
            get
            {
                return precisionSpectra;
            }
            set
            {
                // In the row layout, only the stored value changes; new formats apply when
                // UpdateView rebuilds the columns.
                precisionSpectra = value;
                if (!samplesAsRows)
                {
                    // For example, precision 3 gives the .NET numeric format "n3", meaning three
                    // decimals with group separators.
                    string format = "n" + precisionSpectra.ToString();
                    int i = 0;
                    foreach (GridColumn gridColumn in gridViewSpectraTable.Columns)
                    {
                        i++;
                        // Skips the first column, which holds the X values and keeps its "n0"
                        // format.
                        if (i != 1)
                        {
                            gridColumn.DisplayFormat.FormatType = FormatType.Numeric;
                            gridColumn.DisplayFormat.FormatString = format;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Display samples as rows?
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SamplesAsRows
        {
            get
            {
                return samplesAsRows;
            }
            set
            {
                // Does not rebuild; call UpdateView afterwards to switch the layout of what is
                // shown.
                this.samplesAsRows = value;
            }
        }

        /// <summary>
        /// Initialize the view with a whole recipeSequence
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecipeSequenceImpl RecipeSequence
        {
            set
            {
                // These three setters each call UpdateView, so assigning a sequence rebuilds the
                // grid three times unless done inside BeginInit/EndInit.
                this.Physical = value.PhysicalSample;
                this.Predicted = value.PredictedSample;
                this.Target = value.TargetSample;
            }
        }

        #endregion Properties...

        /// <summary>
        /// Entry point for every refresh; each layout method checks the init flag and design mode
        /// on its own.
        /// </summary>
        public void UpdateView()
        {
            if (samplesAsRows)
            {
                UpdateViewSamplesAsRows();
                return;
            }
            UpdateViewSamplesAsCols();
        }

        /// <summary>
        /// Rebuilds the row layout. The first two columns hold a caption and the spectrum name,
        /// followed by one double column per X value, and each spectrum is added as one row.
        /// </summary>
        private void UpdateViewSamplesAsRows()
        {
            // inInit doubles as a re-entrance guard here: it is raised for the duration of the
            // rebuild so nested UpdateView calls return at once.
            if (inInit || DesignMode) return;

            inInit = true;

            // Unbinds the grid before the table's rows and columns are removed, so the grid is not
            // bound while the schema is torn down.
            gridControlSpectraTable.DataSource = null;
            gridViewSpectraTable.Columns.Clear();
            dataTable.Clear();
            dataTable.Rows.Clear();
            dataTable.Columns.Clear();
            ISample sampleTmp = this.target;
            // A target without its own measurement is represented by its master standard, which is
            // then shown under the target caption.
            if (this.target != null && !this.target.HasSpectrumMeasCollection && target.MasterStandard != null)
            {
                sampleTmp = target.MasterStandard;
            }

            // Number of X values the other rows are resampled to; it stays 0 when no sample has
            // measurements, and in that case no label columns are created.
            int targetCount = 0;
            if (sampleTmp != null && sampleTmp.HasSpectrumMeasCollection)
            {
                var caption = literals["NUMBER"];
                var values = GetXValues(sampleTmp);
                AssureLabelColumns(caption, values);
                targetCount = values.Length;
            }
            else
            {
                // Only physicals[0] is considered as the X-axis source; later physical samples are
                // not checked.
                if (physicals != null && physicals.Count > 0 && physicals[0] != null && physicals[0].HasSpectrumMeasCollection)
                {
                    var caption = literals["NUMBER"];
                    var values = GetXValues(physicals[0]);
                    AssureLabelColumns(caption, values);
                    targetCount = values.Length;
                }
                else
                {
                    if (predicted != null && predicted.HasSpectrumMeasCollection)
                    {
                        var caption = literals["NUMBER"];
                        var values = GetXValues(predicted);
                        AssureLabelColumns(caption, values);
                        targetCount = values.Length;
                    }
                }
            }

            // Row order is target, then each physical sample, then predicted; physical rows always
            // prefer the sample name over the caption.
            AddSampleAsRow(sampleTmp, targetCaption, showTargetName, targetCount);
            if (physicals != null)
            {
                foreach (var item in physicals)
                {
                    AddSampleAsRow(item, physicalCaption, true, targetCount);
                }
            }

            AddSampleAsRow(predicted, predictedCaption, showPredictedName, targetCount);

            gridControlSpectraTable.DataSource = dataTable;
            // Keeps the horizontal scrollbar shown, since a spectrum usually has more X columns
            // than fit in the control.
            gridViewSpectraTable.HorzScrollVisibility = ScrollVisibility.Always;

            inInit = false;
        }

        /// <summary>
        /// Extracts the double Y data from Spectrum interface.
        /// </summary>
        /// <param name="spectrum">The spectrum.</param>
        /// <returns>
        /// An array of double values containing the spectrum's Y data.
        /// </returns>
        private static double[] GetYValues(ISpectrumLegacy spectrum)
        {
            // Each Y value is scaled by 100, for example 0.42 becomes 42.
            var srcData = spectrum.YData;
            var values = new double[srcData.Count()];
            for (int j = 0; j < srcData.Length; j++)
            {
                var value = srcData[j];
                values[j] = value * 100.0;
            }
            return values;
        }

        private static double[] GetXValues(ISample sample)
        {
            // Takes the X axis of the first spectrum in the sample's default measurement.
            return GetSpectra(sample)[0].XData;
        }

        private static IList<ISpectrumLegacy> GetSpectra(ISample sample)
        {
            // Treat the 1st measurement as the default spectra measurement
            // Extract it's OverWhiteSpectrum..

            var iterTmpSpectrumMeas = sample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
            // Only the first measurement of the default enumeration is used; each spectrum in its
            // OverWhiteSpectrum becomes one row or column.
            iterTmpSpectrumMeas.MoveNext();
            var iterTmpSpectrum = iterTmpSpectrumMeas.Current.OverWhiteSpectrum.SpectrumEnum;
            var spectra = new List<ISpectrumLegacy>(iterTmpSpectrum.Count());
            while (iterTmpSpectrum.MoveNext())
            {
                spectra.Add(iterTmpSpectrum.Current);
            }
            return spectra;
        }

        /// <summary>
        /// Row height follows the control height so that few rows spread out and many rows
        /// compress, within fixed multiples of the font height.
        /// </summary>
        private void gridViewSpectraTable_CalcRowHeight(object sender, RowHeightEventArgs eventArgs)
        {
            var fontHeight = gridControlSpectraTable.Font.GetHeight();
            if (DesignMode)
            {
                eventArgs.RowHeight = (int)fontHeight;
                return;
            }

            var maxRowHeight = fontHeight * 1.6f;
            var rowHeightDef = fontHeight * 1.5f;
            var minRowHeightWhenCrowded = fontHeight * 1.0f;
            var absoluteRowMinHeight = fontHeight * 1.1f;

            // Adds one for the column header, which also takes vertical space.
            var rowCount = dataTable.Rows.Count + 1;

            // Example: font height 15, grid height 300 and 9 rows give 300/10 = 30. That exceeds
            // the maximum of 24, so the height becomes 22.5, which Math.Round turns into 22.
            var actualRowHeight = (float)gridControlSpectraTable.Height / rowCount;

            if (actualRowHeight > maxRowHeight)
                actualRowHeight = rowHeightDef;

            // Example: grid height 100 and 9 rows give 10, which is below 15, so the height
            // becomes 16.5 and rounds to 16 (Math.Round rounds halves to even).
            if (actualRowHeight < minRowHeightWhenCrowded)
                actualRowHeight = absoluteRowMinHeight;

            eventArgs.RowHeight = (int)Math.Round(actualRowHeight);
        }

        /// <summary>
        /// Adds a column to both the DataTable and the grid view in the row layout; index is both
        /// the visible position and the suffix used to make names unique.
        /// </summary>
        private void AddLabelColumn(string columnName, Type type, int index)
        {
            // Repeated X values would collide as column names; for example a second "400" at index
            // 3 becomes "400.3".
            while (dataTable.Columns.Contains(columnName))
            {
                columnName += "." + index.ToString();
            }

            dataTable.Columns.Add(columnName, type);

            //Make column visible on the model
            GridColumn gridColumn = gridViewSpectraTable.Columns.Add();
            gridColumn.AppearanceCell.BackColor = Color.Empty;
            gridColumn.AppearanceCell.Options.UseBackColor = true;
            gridColumn.AppearanceHeader.BackColor = Color.Empty;
            gridColumn.AppearanceHeader.Options.UseBackColor = true;
            gridColumn.AppearanceHeader.Options.UseTextOptions = true;
            gridColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            gridColumn.Caption = columnName;
            if (type == typeof(double))
            {
                gridColumn.DisplayFormat.FormatType = FormatType.Numeric;
                // Double columns always come with index 2 or more from AssureLabelColumns, so they
                // get precisionSpectra decimals.
                gridColumn.DisplayFormat.FormatString = "n" + (index == 0 ? 0 : precisionSpectra).ToString();
                // Example: with precision 1, MinWidth is 10 + 6·4 = 34 and Width is 39 pixels.
                gridColumn.MinWidth = 10 + 6 * (3 + precisionSpectra);
                gridColumn.Width = gridColumn.MinWidth + 5;
            }
            else
            {
                int width = 72;
                // The caption column (index 0) gets width 80 instead of 72 and a leading space in
                // its caption; the "Angle" column keeps 72, so its width is 92.
                if (index == 0)
                {
                    width += 8;
                    gridColumn.Caption = " " + gridColumn.Caption;
                }
                gridColumn.MinWidth = width;
                gridColumn.Width = width + 20;
            }
            gridColumn.FieldName = columnName;
            gridColumn.Name = columnName;
            gridColumn.OptionsColumn.AllowEdit = false;
            gridColumn.OptionsColumn.AllowFocus = false;
            gridColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            gridColumn.OptionsColumn.AllowMove = true;
            gridColumn.OptionsColumn.AllowSize = true;
            gridColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            gridColumn.OptionsColumn.ReadOnly = true;
            gridColumn.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn.OptionsFilter.AllowFilter = false;
            gridColumn.Visible = true;
            gridColumn.VisibleIndex = index;
        }

        /// <summary>
        /// Builds the label columns once per rebuild. For X values [400, 410, 420] on an empty
        /// table, it adds the caption column and "Angle", then double columns "400", "410" and
        /// "420" at indexes 2 to 4.
        /// </summary>
        private void AssureLabelColumns(string caption, double[] value)
        {
            // Create label columns
            if (dataTable.Columns.Count < value.Length + 1)
            {
                if (dataTable.Columns.Count == 0)
                {
                    AddLabelColumn(caption, typeof(string), 0);
                    AddLabelColumn("Angle", typeof(string), 1);
                }
                // After the two string columns exist, Count - 2 is 0, so the loop starts at the
                // first X value and each column's index is offset by 2.
                for (int j = dataTable.Columns.Count - 2; j < value.Length; j++)
                {
                    AddLabelColumn(value[j].ToString(), typeof(double), j + 2);
                }
            }
        }

        /// <summary>
        /// Skips null samples, samples whose data row is missing or deleted, and samples without
        /// measurements; useSampleName replaces the caption with the sample name when one is set.
        /// </summary>
        private void AddSampleAsRow(ISample sample, string defaultCaption, bool useSampleName, int targetCount)
        {
            if (sample != null && sample.SampleRow != null && sample.SampleRow.RowState != DataRowState.Deleted && sample.HasSpectrumMeasCollection)
            {
                if (useSampleName && !string.IsNullOrEmpty(sample.Name))
                {
                    defaultCaption = sample.Name;
                }

                // If more than one measurement we show them on different rows

                // Treat the 1st measurement as the default spectra measurement
                // Extract it's OverWhiteSpectrum..
                var spectra = GetSpectra(sample);
                AddValueRow(spectra, defaultCaption, targetCount);
            }
        }

        private void AddValueRow(IEnumerable<ISpectrumLegacy> spectra, string caption, int targetCount)
        {
            foreach (var spectrum in spectra)
            {
                AddValueRow(spectrum, caption, targetCount);
            }
        }

        /// <summary>
        /// Builds one row of caption, spectrum name and Y values; values whose count differs from
        /// the X axis are first resampled to targetCount.
        /// </summary>
        private void AddValueRow(ISpectrumLegacy spectrum, string caption, int targetCount)
        {
            var values = GetYValues(spectrum);

            if (values.Length != targetCount)
            {
                try
                {
                    // If the conversion throws, the original values are kept and the row is still
                    // built from them.
                    values = SpectrumHelper.ConvertSpectrumFormat(values, targetCount);
                }
                catch (Exception) { }
            }

            // The two leading cells match the caption and "Angle" columns created by
            // AssureLabelColumns.
            var row = new object[values.Length + 2];
            row[0] = caption;
            row[1] = spectrum.Name;
            for (int j = 0; j < values.Length; j++)
            {
                row[j + 2] = values[j];
            }

            try
            {
                // An array longer than the table's column count makes Rows.Add throw; the
                // exception is logged at debug level and that row is not shown.
                dataTable.Rows.Add(row);
            }
            catch (Exception ex)
            {
                Log?.Debug(ex);
            }
        }

        private void gridViewSpectraTable_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Row striping is delegated to a shared helper; the view enables even and odd row
            // appearances for it.
            C5.Windows.Utils.DevExpressHelperWin.GridView_CustomDrawCellEvenOdd(sender, e);
        }

        #region SampleAsColumns

        /// <summary>
        /// Rebuilds the column layout. The first column holds the X values, each spectrum becomes
        /// one double column, and each X position becomes one row.
        /// </summary>
        public void UpdateViewSamplesAsCols()
        {
            if (inInit || DesignMode) return;

            this.gridControlSpectraTable.DataSource = null;

            // Columns are disposed in reverse order before the collection is cleared, which
            // releases each grid column's resources.
            for (int i = gridViewSpectraTable.Columns.Count - 1; i >= 0; i--)
            {
                gridViewSpectraTable.Columns[i].Dispose();
            }
            gridViewSpectraTable.Columns.Clear();

            dataTable.Clear();
            dataTable.Columns.Clear();

            ISample sampleTmp = this.target;
            if (this.target != null && !this.target.HasSpectrumMeasCollection && target.MasterStandard != null)
            {
                sampleTmp = target.MasterStandard;
            }
            // The X column uses default colors when it comes from the target, and the system
            // control color when it comes from a physical or predicted sample.
            if (sampleTmp != null && sampleTmp.HasSpectrumMeasCollection)
            {
                var values = GetXValues(sampleTmp);
                AddLabelOrValueColumn(values, this.literals["NUMBER"], Color.Empty, Color.Empty);
            }
            else
            {
                if (physicals != null && physicals.Count > 0 && physicals[0] != null && physicals[0].HasSpectrumMeasCollection)
                {
                    var values = GetXValues(physicals[0]);
                    AddLabelOrValueColumn(values, this.literals["NUMBER"], SystemColors.Control, SystemColors.Control);
                }
                else
                {
                    if (predicted != null && predicted.HasSpectrumMeasCollection)
                    {
                        var values = GetXValues(predicted);
                        AddLabelOrValueColumn(values, this.literals["NUMBER"], SystemColors.Control, SystemColors.Control);
                    }
                }
            }

            AddSampleAsColumn(sampleTmp, targetCaption, showTargetName, Color.White, Color.Empty);
            if (physicals != null)
            {
                foreach (var item in physicals)
                {
                    // Physical sample columns get a light grey cell background and a grey header
                    // to set them apart from the target and predicted columns.
                    AddSampleAsColumn(item, physicalCaption, true, Color.FromArgb(224, 224, 224), Color.Gray);
                }
            }
            AddSampleAsColumn(predicted, predictedCaption, showPredictedName, Color.White, Color.Empty);

            this.gridControlSpectraTable.DataSource = dataTable;

            // Resizes the columns to their content after the data is bound.
            this.gridViewSpectraTable.BestFitColumns();
        }

        private void AddSampleAsColumn(ISample sample, string defaultCaption, bool useSampleName, Color cellColor, Color headerColor)
        {
            if (sample != null && sample.SampleRow != null && sample.SampleRow.RowState != DataRowState.Deleted && sample.HasSpectrumMeasCollection)
            {
                if (useSampleName && !string.IsNullOrEmpty(sample.Name))
                {
                    defaultCaption = sample.Name;
                }
                var spectra = GetSpectra(sample);
                foreach (var spectrum in spectra)
                {
                    // The column caption joins the caption or sample name with the spectrum name,
                    // separated by a space.
                    AddLabelOrValueColumn(GetYValues(spectrum), new StringBuilder(defaultCaption).Append(" ").Append(spectrum.Name).ToString(), cellColor, headerColor);
                }
            }
        }

        /// <summary>
        /// Appends one numeric column named "Col" plus its position. The first call defines the row
        /// count, and each later array is resampled to match it before its values fill the rows.
        /// </summary>
        private void AddLabelOrValueColumn(double[] values, string caption, Color cellColor, Color headerColor)
        {
            var index = this.dataTable.Columns.Count;
            var columnName = ("Col" + index).ToString();
            // Column 0 holds X values and uses "n0"; every later column uses precisionSpectra
            // decimals.
            var format = "n" + (index == 0 ? 0 : precisionSpectra).ToString();

            if (dataTable.Rows.Count > 0)
            {
                if (dataTable.Rows.Count != values.Length)
                {
                    try
                    {
                        // The target format is derived from the number of existing rows and the
                        // source format from the array; if ApplicationException is thrown, the
                        // values are kept as they are.
                        var target = SpectrumHelper.GetSpectrumFormat(dataTable.Rows.Count);
                        var source = SpectrumHelper.GetSpectrumFormat(values);
                        values = SpectrumHelper.ConvertSpectrumFormat(values, source, target);
                    }
                    catch (ApplicationException)
                    {
                    }
                }
            }

            dataTable.Columns.Add(columnName, typeof(double));
            for (int j = 0; j < values.Length; j++)
            {
                // A longer array appends new rows, leaving earlier columns empty (DBNull) in those
                // rows.
                if (dataTable.Rows.Count <= j)
                {
                    dataTable.Rows.Add(dataTable.NewRow());
                }
                dataTable.Rows[j][index] = values[j];
            }

            // Make column visible on the model
            var gridColumn = gridViewSpectraTable.Columns.Add();
            gridColumn.AppearanceCell.BackColor = cellColor;
            gridColumn.AppearanceCell.Options.UseBackColor = true;
            gridColumn.AppearanceHeader.BackColor = headerColor;
            gridColumn.AppearanceHeader.Options.UseBackColor = true;
            gridColumn.AppearanceHeader.Options.UseTextOptions = true;
            gridColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            gridColumn.Caption = caption;
            gridColumn.DisplayFormat.FormatType = FormatType.Numeric;
            gridColumn.DisplayFormat.FormatString = format;
            gridColumn.FieldName = columnName;

            // Example: precision 1 gives MinWidth 36 and Width 46 pixels.
            gridColumn.MinWidth = 30 + 6 * precisionSpectra;
            gridColumn.Width = gridColumn.MinWidth + 10;

            gridColumn.Name = columnName;
            gridColumn.OptionsColumn.AllowEdit = false;
            gridColumn.OptionsColumn.AllowFocus = false;
            gridColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            gridColumn.OptionsColumn.AllowMove = true;
            gridColumn.OptionsColumn.AllowSize = true;
            gridColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            gridColumn.OptionsColumn.ReadOnly = true;
            gridColumn.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn.OptionsFilter.AllowFilter = false;
            gridColumn.Visible = true;
            gridColumn.VisibleIndex = index;
        }


        #endregion Samples as one columns each

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null-conditional call covers the case where no component container was
                // created.
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Component Designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectraTableControl));
            var gridLevelNode = new DevExpress.XtraGrid.GridLevelNode();
            this.gridControlSpectraTable = new Selratia.XtraGrid.SelratiaGridControl();
            this.gridViewSpectraTable = new Selratia.XtraGrid.SelratiaGridView();

            ((System.ComponentModel.ISupportInitialize)(this.gridControlSpectraTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSpectraTable)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlSpectraTable
            // 
            resources.ApplyResources(this.gridControlSpectraTable, "gridControlSpectraTable");
            gridLevelNode.RelationName = "Level1";
            this.gridControlSpectraTable.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode});
            this.gridControlSpectraTable.MainView = this.gridViewSpectraTable;
            this.gridControlSpectraTable.Name = "gridControlSpectraTable";
            this.gridControlSpectraTable.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSpectraTable});

            this.gridViewSpectraTable.AllowAnyRowHeight = true;
            this.gridViewSpectraTable.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewSpectraTable.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewSpectraTable.GridControl = this.gridControlSpectraTable;

            resources.ApplyResources(this.gridViewSpectraTable, "gridViewSpectraTable");
            this.gridViewSpectraTable.Name = "gridViewSpectraTable";
            this.gridViewSpectraTable.OptionsBehavior.Editable = false;
            this.gridViewSpectraTable.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewSpectraTable.OptionsCustomization.AllowFilter = false;
            this.gridViewSpectraTable.OptionsCustomization.AllowGroup = false;
            this.gridViewSpectraTable.OptionsCustomization.AllowSort = false;
            this.gridViewSpectraTable.OptionsMenu.EnableColumnMenu = false;
            this.gridViewSpectraTable.OptionsMenu.EnableFooterMenu = false;
            this.gridViewSpectraTable.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewSpectraTable.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewSpectraTable.OptionsNavigation.UseTabKey = false;
            this.gridViewSpectraTable.OptionsPrint.PrintHorzLines = false;
            this.gridViewSpectraTable.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewSpectraTable.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewSpectraTable.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewSpectraTable.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewSpectraTable.OptionsView.ColumnAutoWidth = false;
            this.gridViewSpectraTable.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewSpectraTable.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewSpectraTable.OptionsView.ShowDetailButtons = false;
            this.gridViewSpectraTable.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewSpectraTable.OptionsView.ShowGroupPanel = false;
            this.gridViewSpectraTable.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewSpectraTable.OptionsView.ShowIndicator = false;
            this.gridViewSpectraTable.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewSpectraTable.RowHeight = 18;
            this.gridViewSpectraTable.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewSpectraTable_CustomDrawCell);
            this.gridViewSpectraTable.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridViewSpectraTable_CalcRowHeight);
            // 
            // SpectraTableControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlSpectraTable);
            this.Name = "SpectraTableControl";
            this.Tag = "NoStateRestauration";
            this.Controls.SetChildIndex(this.gridControlSpectraTable, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSpectraTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSpectraTable)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Internal rather than private, so other code in the same assembly can reach the grid
        /// control.
        /// </summary>
        internal SelratiaGridControl gridControlSpectraTable;
        /// <summary>
        /// This the grid view for user interaction: 
        /// </summary>
        private SelratiaGridView gridViewSpectraTable;
        /// <summary>
        /// Disposed in Dispose when set.
        /// </summary>
        private IContainer components;
        #endregion Component Designer generated code
    }
}
