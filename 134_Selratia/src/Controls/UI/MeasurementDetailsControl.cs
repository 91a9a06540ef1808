/*
 * Displays one spectral measurement in a tabbed panel with instrument info, a spectrum chart, a
 * colour-coordinate grid, sparkle and gloss values, and captured images. Setting Meas, or changing
 * CoordCalcCondition, calls UpdateData, which fills the tabs from the measurement and its
 * breakdown levels and removes the Sparkle or Images tab when there is nothing to show. Grid rows
 * come from CreateCoordinateGridRowList: one ColorCoordinateImpl per over-white spectrum, with
 * contrast taken against the over-black spectrum of the same sequence. The gloss spin edit is the
 * only editable value; an edit is written back to the measurement and reported through OnChanged.
 * The chosen tab index is kept in a static field, so a new instance opens on the tab last used.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Spectrum;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;

namespace Selratia.Controls.UI;

/// <summary>
/// IReadOnly is met by the ReadOnly property, which only enables or disables the gloss editor.
/// </summary>
public class MeasurementDetailsControl : DevExpress.XtraEditors.XtraUserControl, IReadOnly {

    /// <summary>
    /// Read-only, non-focusable grid column bound by FieldName to the CoordinateGridRow property of
    /// the same name; decimal columns use the "0.00" format, so 52.3456 shows as 52.35.
    /// </summary>
    public class CoordinateGridColumn : GridColumn {
        public CoordinateGridColumn(string fieldName, int index, string caption, bool isDecimal) {
            Caption = caption;
            FieldName = fieldName;
            Name = fieldName;
            Visible = true;
            VisibleIndex = index;
            ToolTip = caption;
            OptionsColumn.AllowEdit = false;
            OptionsColumn.AllowFocus = false;
            OptionsColumn.AllowIncrementalSearch = false;
            OptionsColumn.ReadOnly = true;
            if (isDecimal) {
                UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                DisplayFormat.FormatString = "0.00";
                DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;

            } else {
                UnboundType = DevExpress.Data.UnboundColumnType.String;
            }
        }
    }

    /// <summary>
    /// One grid row: a label plus a computed coordinate set. The getters read through to
    /// ColorCoordinateRow on each access instead of copying values, and the property names must
    /// match the column field names, or the grid cannot bind them.
    /// </summary>
    public class CoordinateGridRow {
        private readonly string name;
        private readonly ColorCoordinateImpl coords;

        public CoordinateGridRow(string name, ColorCoordinateImpl coords) {
            this.name = name;
            this.coords = coords;
        }

        public string Name {
            [DebuggerStepThrough]
            get => name;
        }

        public double L {
            [DebuggerStepThrough]
            get => this.coords.ColorCoordinateRow.L;
        }

        public double a {
            [DebuggerStepThrough]
            get => this.coords.ColorCoordinateRow.a;
        }

        public double b {
            [DebuggerStepThrough]
            get => this.coords.ColorCoordinateRow.b;
        }

        public double C {
            [DebuggerStepThrough]
            get => this.coords.ColorCoordinateRow.C;
        }

        public double h {
            [DebuggerStepThrough]
            get => this.coords.ColorCoordinateRow.h;
        }

        public double X => this.coords.ColorCoordinateRow.X;

        public double Y => this.coords.ColorCoordinateRow.Y;

        public double Z => this.coords.ColorCoordinateRow.Z;

        public double x => this.coords.ColorCoordinateRow.x;

        public double y => this.coords.ColorCoordinateRow.y;

        /// <summary>
        /// Set by the CalculateContrast call that CreateCoordinateGridRowList makes before it wraps
        /// the coordinate object in a row.
        /// </summary>
        public double Contrast => this.coords.ColorCoordinateRow.Contrast;
    }

    /// <summary>
    /// Measurement on display; while it is null, UpdateData returns without touching the controls.
    /// </summary>
    private ISpectrumMeas meas;
    private bool readOnly = false;
    /// <summary>
    /// Starts at the default condition; the CoordCalcCondition setter replaces it and recomputes
    /// the grid.
    /// </summary>
    private ICoordCalcCondition coordCalcCondition =
        CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
    /// <summary>
    /// Static, so it is shared by all instances; -1 means no tab has been picked yet, which keeps
    /// the designer's initial Spectrum page.
    /// </summary>
    private static int lastSelectedPageIndex = -1;

    /// <summary>
    /// One list for the control's lifetime; UpdateData clears and refills it, so the grid stays
    /// bound to the same object.
    /// </summary>
    private readonly BindingList<CoordinateGridRow> dataSource =
        new BindingList<CoordinateGridRow>();

    /// <summary>
    /// Assigned only when the UI settings are loaded in the constructor; otherwise it keeps the
    /// enum's default value. It is used to convert and label both temperatures.
    /// </summary>
    private TemperatureUnitsEnum userDefinedUnit;

    /// <summary>
    /// Raised after a gloss edit has been written back to the measurement.
    /// </summary>
    public EventHandler OnChanged;

    private DevExpress.XtraGrid.GridControl gridControlColorCoordinates;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewColorCoordinates;
    private QCSpectrumChart qcSpectrumChart;
    private DevExpress.XtraTab.XtraTabControl xtraTabControl;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageSpectrum;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageCIELab;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageSparkle;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageImages;
    private DevExpress.XtraEditors.GroupControl groupControlSparkle;
    private DevExpress.XtraEditors.LabelControl labelControlSurfaceTemp;
    private DevExpress.XtraEditors.LabelControl labelControlHumidity;
    private DevExpress.XtraEditors.LabelControl labelControlUnitTemp;
    private DevExpress.XtraEditors.TextEdit textEditHumidity;
    private DevExpress.XtraEditors.TextEdit textEditUnitTemp;
    private DevExpress.XtraEditors.TextEdit textEditSurfaceTemp;
    private DevExpress.XtraEditors.TextEdit textEditDiffuseCoarseness;
    private DevExpress.XtraEditors.TextEdit textEditCoarseness;
    private DevExpress.XtraEditors.TextEdit textEditFlop;
    private DevExpress.XtraEditors.TextEdit textEditGraininess;
    private DevExpress.XtraEditors.LabelControl labelControlCoarseness;
    private DevExpress.XtraEditors.LabelControl labelControlGraininess;
    private DevExpress.XtraEditors.LabelControl labelControlDiffCoarseness;
    private DevExpress.XtraEditors.LabelControl labelControlFlop;
    private DevExpress.XtraEditors.TextEdit textEditGlint75;
    private DevExpress.XtraEditors.TextEdit textEditGlint45;
    private DevExpress.XtraEditors.TextEdit textEditGlint25;
    private DevExpress.XtraEditors.TextEdit textEditArea75;
    private DevExpress.XtraEditors.TextEdit textEditArea45;
    private DevExpress.XtraEditors.TextEdit textEditArea15;
    private DevExpress.XtraEditors.TextEdit textEditInteger75;
    private DevExpress.XtraEditors.TextEdit textEditInteger45;
    private DevExpress.XtraEditors.TextEdit textEditInteger15;
    private DevExpress.XtraEditors.TextEdit textEditGrade75;
    private DevExpress.XtraEditors.TextEdit textEditGrade45;
    private DevExpress.XtraEditors.TextEdit textEditGrade15;
    private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableImages;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageInfo;
    private DevExpress.XtraEditors.TextEdit dateTextBox;
    private DevExpress.XtraEditors.TextEdit userTextBox;
    private DevExpress.XtraEditors.TextEdit textEditFilter;
    private DevExpress.XtraEditors.TextEdit textEditResolution;
    private DevExpress.XtraEditors.TextEdit serialNoTextBox;
    private DevExpress.XtraEditors.TextEdit instrumentTextBox;
    private DevExpress.XtraEditors.TextEdit textEditSpecular;
    private DevExpress.XtraEditors.TextEdit textBoxGeometry;
    private DevExpress.XtraEditors.TextEdit textEditAperture;
    private SnapSpinEdit spinEditGloss;
    private DevExpress.XtraEditors.LabelControl labelControlGloss;

    /// <summary>
    /// Columns are added after InitializeComponent because the grid view does not exist before that
    /// call.
    /// </summary>
    public MeasurementDetailsControl() {
        this.InitializeComponent();
        int idx = 0;

        #region backward compatibility
        // The Name column is the only string column; it takes index 0 and has an empty caption.
        this.gridViewColorCoordinates.Columns.Add(
            new CoordinateGridColumn(
                "Name", idx, "", false)
            );
        ++idx;
        #endregion

        string attr;

        // The eleven decimal columns follow in a fixed order (L, a, b, C, h, X, Y, Z, x, y,
        // Contrast) at indices 1 to 11, each with its field name taken from AttributeName.
        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.L);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.a);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.b);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.C);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.h);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.X);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.Y);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.Z);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.x);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.y);
        this.AddColumn(attr, idx, true);
        ++idx;

        attr =
                ColorCoordinateImpl.AttributeName(
                    ColorCoordinateImpl.ColorCoordinate.Contrast);
        this.AddColumn(attr, idx, true);
        ++idx;

        // Restores the tab last chosen in any instance. The change handler is attached after this,
        // so the restore itself is not recorded again.
        if(lastSelectedPageIndex != -1) {
            xtraTabControl.SelectedTabPageIndex = lastSelectedPageIndex;
        }

        xtraTabControl.SelectedPageChanged += xtraTabControl_SelectedPageChanged;

        var objectFactory = ServiceLocator.ObjectFactory;
        // The temperature unit is loaded only when an object factory exists and neither classic
        // mode nor classic hybrid mode is active.
        if(objectFactory != null && 
            !objectFactory.Create<Domain.Interfaces.Ui.IColibriClassicUi>().UseClassicMode() &&
            !objectFactory.Create<Domain.Interfaces.Ui.IColibriClassicUi>().UseClassicHybridMode()) {
            var settingsRepository = objectFactory.Create<Domain.Interfaces.Persistence.Repositories.ISettingsRepository>();
            // The async settings load runs on a thread-pool task and is awaited through Result, so
            // the constructor blocks until the settings arrive, and a failure surfaces as an
            // AggregateException.
            var settings = Task.Run(async () => await settingsRepository.LoadUiSettingsForCurrentUserAsync(CancellationToken.None)).Result;
            userDefinedUnit = settings.TemperatureUnit;
        }
    }

    /// <summary>
    /// Its only effect is on the gloss spin edit; every other editor is already set read-only in
    /// the designer.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ReadOnly {
        get {
            return this.readOnly;
        }
        set {
            this.spinEditGloss.Enabled = !value;
            this.readOnly = value;
        }
    }

    /// <summary>
    /// Stores the newly selected tab index in the shared static field.
    /// </summary>
    private void xtraTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e) {
        lastSelectedPageIndex = xtraTabControl.SelectedTabPageIndex;
    }

    /// <summary>
    /// FieldName is the attribute string itself, and the caption comes from
    /// ColorCoordinateImpl.GetCaption.
    /// </summary>
    private void AddColumn(string attr, int index, bool isDecimal) {
        this.gridViewColorCoordinates.Columns.Add(
            new CoordinateGridColumn(attr, index, ColorCoordinateImpl.GetCaption(attr), isDecimal));
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ICoordCalcCondition CoordCalcCondition {
        get {
            return this.coordCalcCondition;
        }
        set {
            // Assigning an equal condition, or null while the current one is null, skips the
            // recalculation.
            if(Object.Equals(this.coordCalcCondition, value)) {
                return;
            }
            this.coordCalcCondition = value;
            this.UpdateData();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ISpectrumMeas Meas {
        get {
            return this.meas;
        }
        set {
            // Every assignment refreshes, even when the same measurement is set again.
            this.meas = value;
            this.UpdateData();
        }
    }

    /// <summary>
    /// Fills info fields, the grid, the chart, sparkle values and images in that order. It returns
    /// early, and leaves the old contents, when there is no measurement or no spectrum conditions.
    /// </summary>
    public void UpdateData() {
        if(this.meas == null) {
            return;
        }
        ISpectrumConditions sc = this.meas.SpectrumConditions;
        if(sc == null) {
            return;
        }
        Domain.Interfaces.Computation.ISpectrumConditionsRow r = sc.SpectrumConditionsRow;
        this.userTextBox.Text = this.meas.UserName;
        // DateTime.MinValue is treated as "no date" and shows empty; any other date is converted
        // to local time.
        this.dateTextBox.Text = this.meas.Date != DateTime.MinValue ?
            this.meas.Date.ToLocalTime().ToString() : "";
        this.instrumentTextBox.Text = r.IsInstrumentTypeNull() ? "" : r.InstrumentType;
        this.serialNoTextBox.Text = r.IsInstrumentSerialNumberNull() ? "" : r.InstrumentSerialNumber;
        this.textEditAperture.Text = r.IsApertureNull() ? "" : r.Aperture;

        // Only the specular part of the combined specular/geometry type is displayed.
        var specularGeomType = SpecularGeometryType.FromSpecularAndGeometryOrDefault(r.GetSpecularGeometryType().GetGeometryType(), r.GetSpecularGeometryType().GetSpecularType());
        textEditSpecular.Text = specularGeomType.GetSpecularType().GetDisplayNameWithoutAsterisk();

        this.textEditResolution.Text = ResolutionStringHelper.ResolutionString(r);
        // A null cutoff leaves the filter box empty, whatever filterCombined resolves to.
        int? cutoff = r.IsCutOffNull() ? default(int?) : r.CutOff;
        FilterType filterType = FilterType.GetFilterTypeByCode(cutoff);
        FilterCutoffType cutoffType = FilterCutoffType.FromCutoffOrNull(cutoff);
        FilterTypeCombined filterCombined = FilterTypeCombined.TryGetFromFilterAndCutoff(filterType, cutoffType);
        this.textEditFilter.Text = !cutoff.HasValue ? "" : filterCombined.DisplayName;
        this.textBoxGeometry.Text = sc.GeometryType.Code;


        // The tab caption carries the condition's display string, so it names the condition the
        // grid was computed with.
        this.xtraTabPageCIELab.Text =
            Literals.Instance.GetLiteral("CIELab") + " " + this.coordCalcCondition.DisplayString;

        // Breakdown-level rows are added first, then the main measurement's rows are inserted
        // above them.
        this.dataSource.Clear();
        ISpectrumConditions trans = this.meas.SpectrumConditions;
        IEnumerator<IDependentStandard> breakdownLevelEnumerator =
            this.meas.Sample.BreakdownLevelEnum;
        bool atLeastOneBreakdownLevel = false;

        List<ISpectrumMeas> measurements = new List<ISpectrumMeas>();

        // Each breakdown level gives rows labelled with its percentage; level 50 gives labels
        // starting "50% " followed by the spectrum name.
        while(breakdownLevelEnumerator.MoveNext()) {
            IDependentStandard breakdownLevel = breakdownLevelEnumerator.Current;
            var measurement = breakdownLevel.SpectrumMeasCollection.GetMeasurement(trans);
            IList<CoordinateGridRow> rows = CreateCoordinateGridRowList(
                $"{breakdownLevel.BreakdownLevel}%", 
                breakdownLevel.SpectrumMeasCollection.GetMeasurement(trans)
            );

            foreach(CoordinateGridRow row in rows) {
                this.dataSource.Add(row);
            }

            // Only levels that have a measurement for these conditions go to the chart; a missing
            // one gives no grid rows either.
            if(measurement != null) {
                measurements.Add(measurement);
            }

            atLeastOneBreakdownLevel = true;
        }
        // The chart receives the main measurement together with the breakdown list, and the main
        // measurement is labelled "100%".
        this.qcSpectrumChart.SetMeasurements(this.meas, measurements);
        this.qcSpectrumChart.SetStandardLabelText("100%");

        // The main rows get the "100%" prefix only when breakdown levels exist; otherwise the
        // label prefix is empty.
        IList<CoordinateGridRow> gridRows = CreateCoordinateGridRowList(
            atLeastOneBreakdownLevel ? "100%" : "", 
            this.meas);
        // Inserting at c++ keeps the main rows on top in their own order: with 2 main and 4
        // breakdown rows, the main rows take positions 0 and 1 and the breakdown rows move to 2
        // through 5.
        int c = 0;
        foreach(CoordinateGridRow row in gridRows) {
            this.dataSource.Insert(c++, row);
        }

        this.gridControlColorCoordinates.DataSource = this.dataSource;

        ISpectrumMeasExtension measExt = this.meas.SpectrumMeasExtension;
        // The Sparkle tab is removed and disposed when there is no extension and both temperatures
        // are NaN.
        if(measExt == null && Double.IsNaN(this.meas.SurfaceTemperature.GetValueInUserFormat()) && Double.IsNaN(meas.UnitTemperature)) {
            this.xtraTabControl.TabPages.Remove(this.xtraTabPageSparkle);
            this.xtraTabPageSparkle.Dispose();
        } else {
            if (measExt != null) {
                // The handler is detached while the value is loaded, so loading neither writes
                // gloss back nor raises OnChanged.
                this.spinEditGloss.EditValueChanged -= this.spinEditGloss_EditValueChanged;
                ShowValue(measExt.Gloss, this.spinEditGloss);
                this.spinEditGloss.EditValueChanged += this.spinEditGloss_EditValueChanged;
                ShowValue(measExt.Graininess, this.textEditGraininess);
                ISparkleValues svc;
                // Sparkle values are read for keys 15, 45 and 75; each set fills the Grade, Area
                // and Integer boxes of its column.
                svc = measExt.GetSparkleValues(15);
                ShowValue(svc.Grade, this.textEditGrade15);
                ShowValue(svc.Area, this.textEditArea15);
                ShowValue(svc.Integral, this.textEditInteger15);
                svc = measExt.GetSparkleValues(45);
                ShowValue(svc.Grade, this.textEditGrade45);
                ShowValue(svc.Area, this.textEditArea45);
                ShowValue(svc.Integral, this.textEditInteger45);
                svc = measExt.GetSparkleValues(75);
                ShowValue(svc.Grade, this.textEditGrade75);
                ShowValue(svc.Area, this.textEditArea75);
                ShowValue(svc.Integral, this.textEditInteger75);
            }
            // Surface temperature is already in the user's unit, while unit temperature is
            // converted from Celsius; both show one decimal plus the unit literal. For example, 20
            // °C with a Fahrenheit setting shows 68.0.
            if (!Double.IsNaN(this.meas.SurfaceTemperature.GetValueInUserFormat())) {
                ShowValue(this.meas.SurfaceTemperature.GetValueInUserFormat(),
                    this.textEditSurfaceTemp, "f1", TemperatureUnits.GetLiteralResx(this.userDefinedUnit));
            }

            if (!Double.IsNaN(this.meas.UnitTemperature)) {
                ShowValue(TemperatureUnits.Convert(this.meas.UnitTemperature, TemperatureUnitsEnum.Celsius, this.userDefinedUnit), this.textEditUnitTemp, "f1", TemperatureUnits.GetLiteralResx(this.userDefinedUnit));
            }
        }
        // The Images tab is removed and disposed when the list is null or empty.
        IList<IColibriImage> images = this.meas.Images;
        if(images == null || images.Count == 0) {
            this.xtraTabControl.TabPages.Remove(this.xtraTabPageImages);
            this.xtraTabPageImages.Dispose();
        } else {
            // sep is the x position and per the y position of the next viewer; both start at 1,
            // with a 2-pixel gap between viewers.
            int sep = 1; int per = 1;
            foreach(IColibriImage image in images) {
                ImageViewerControl iv = new ImageViewerControl();
                // Every viewer gets the L, a, b values of the main measurement's row at the
                // geometry's 1-based default sequence; sequence 3 reads gridRows[2].
                int sequence = sc.GeometryType.DefaultSequence;
                CoordinateGridRow row = gridRows[sequence - 1];
                iv.SetLab(row.L, row.a, row.b);
                iv.ColibriImage = image;
                iv.Location = new Point(sep, per);
                this.xtraScrollableImages.Controls.Add(iv);
                sep += iv.Width + 2;
                // Wraps to a new line when the next viewer would pass the panel's width. With a
                // width of 500 and viewers 200 wide, the first sits at x=1 and the second at
                // x=203; then 405+200 is more than 500, so the third goes to x=1 one viewer height
                // plus 2 lower.
                if(sep + iv.Width > this.xtraScrollableImages.Width) {
                    sep = 1;
                    per += iv.Height + 2;
                }
            }
        }
    }

    /// <summary>
    /// A NaN value hides the control and leaves its text; this method never makes a control visible
    /// again. Otherwise it writes the formatted value plus the suffix, so 1.234 with the defaults
    /// shows "1.23".
    /// </summary>
    private static void ShowValue(double value, Control valueControl,
        string format = "f2", string suffix = "") {
        if(Double.IsNaN(value)) {
            valueControl.Visible = false;
            return;
        }
        valueControl.Text = value.ToString(format) + suffix;
    }

    /// <summary>
    /// Returns an empty list for a null measurement; otherwise it returns one row per over-white
    /// spectrum, in enumeration order.
    /// </summary>
    private IList<CoordinateGridRow> CreateCoordinateGridRowList(string name, ISpectrumMeas measurement) {
        List<CoordinateGridRow> rows = new List<CoordinateGridRow>();
        if(measurement == null) {
            return rows;
        }
        IEnumerator<ISpectrumLegacy> oe =
            measurement.OverWhiteSpectrum.SpectrumEnum;
        // The over-black collection is looked up per spectrum by the same sequence number, to
        // compute contrast.
        ISpectrumCollection ocbe = measurement.OverBlackSpectrum;
        while(oe.MoveNext()) {
            ISpectrumLegacy s = oe.Current;
            string dname = oe.Current.Name;
            // The bandpass state comes from the spectrum's own conditions, or NotCorrected when it
            // has none.
            ColorCoordinateImpl cc = new ColorCoordinateImpl(s.YData,
               new SpectrumDescriptorImpl(s),
                this.coordCalcCondition, Constants.DEFAULT_WHITEBASE(), ColorDepthLevel.DEFAULT, s.SpectrumConditions?.GetBandpassCorrected() ?? BandpassCorrectedState.NotCorrected);
            ISpectrumLegacy cbs = ocbe.GetSpectrum(s.Sequence);
            cc.CalculateContrast(s, cbs, this.coordCalcCondition);
            // The row label is the caller's prefix, a space, and the spectrum name.
            rows.Add(new CoordinateGridRow(name + " " + dname, cc));
        }
        return rows;
    }

    /// <summary>
    /// Writes the edited gloss to the sample's measurement and to the measurement extension when
    /// each exists, then raises OnChanged with the original sender. Nothing happens without a
    /// sample.
    /// </summary>
    private void spinEditGloss_EditValueChanged(object sender, EventArgs e) {
        if(this.Meas?.Sample is null) {
            return;
        }
        if(this.Meas?.Sample?.SpectrumMeasCollection?.Measurement is not null) {
            this.Meas.Sample.SpectrumMeasCollection.Measurement.Gloss = spinEditGloss.DoubleValue;
        }
        if(this.Meas?.SpectrumMeasExtension is not null) {
            this.Meas.SpectrumMeasExtension.Gloss = spinEditGloss.DoubleValue;
        }
        this.OnChanged?.Invoke(sender, e);
    }

    /// <summary>
    /// Builds the layout from resources. Tabs are added in the order Info, Spectrum, CIELab,
    /// Sparkle, Images, with Spectrum selected first.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasurementDetailsControl));
        this.labelControlCoarseness = new DevExpress.XtraEditors.LabelControl();
        this.labelControlGraininess = new DevExpress.XtraEditors.LabelControl();
        this.labelControlDiffCoarseness = new DevExpress.XtraEditors.LabelControl();
        this.labelControlFlop = new DevExpress.XtraEditors.LabelControl();
        this.labelControlSurfaceTemp = new DevExpress.XtraEditors.LabelControl();
        this.labelControlHumidity = new DevExpress.XtraEditors.LabelControl();
        this.labelControlUnitTemp = new DevExpress.XtraEditors.LabelControl();
        this.gridControlColorCoordinates = new DevExpress.XtraGrid.GridControl();
        this.gridViewColorCoordinates = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.qcSpectrumChart = new QCSpectrumChart();
        this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
        this.xtraTabPageSpectrum = new DevExpress.XtraTab.XtraTabPage();
        this.xtraTabPageInfo = new DevExpress.XtraTab.XtraTabPage();
        this.textEditFilter = new DevExpress.XtraEditors.TextEdit();
        this.textEditResolution = new DevExpress.XtraEditors.TextEdit();
        this.serialNoTextBox = new DevExpress.XtraEditors.TextEdit();
        this.instrumentTextBox = new DevExpress.XtraEditors.TextEdit();
        this.textEditSpecular = new DevExpress.XtraEditors.TextEdit();
        this.textBoxGeometry = new DevExpress.XtraEditors.TextEdit();
        this.textEditAperture = new DevExpress.XtraEditors.TextEdit();
        this.dateTextBox = new DevExpress.XtraEditors.TextEdit();
        this.userTextBox = new DevExpress.XtraEditors.TextEdit();
        this.xtraTabPageCIELab = new DevExpress.XtraTab.XtraTabPage();
        this.xtraTabPageSparkle = new DevExpress.XtraTab.XtraTabPage();
        this.spinEditGloss = new SnapSpinEdit();
        this.labelControlGloss = new DevExpress.XtraEditors.LabelControl();
        this.textEditGlint25 = new DevExpress.XtraEditors.TextEdit();
        this.textEditGlint45 = new DevExpress.XtraEditors.TextEdit();
        this.textEditGlint75 = new DevExpress.XtraEditors.TextEdit();
        this.textEditDiffuseCoarseness = new DevExpress.XtraEditors.TextEdit();
        this.textEditCoarseness = new DevExpress.XtraEditors.TextEdit();
        this.textEditFlop = new DevExpress.XtraEditors.TextEdit();
        this.textEditGraininess = new DevExpress.XtraEditors.TextEdit();
        this.textEditHumidity = new DevExpress.XtraEditors.TextEdit();
        this.textEditUnitTemp = new DevExpress.XtraEditors.TextEdit();
        this.textEditSurfaceTemp = new DevExpress.XtraEditors.TextEdit();
        this.groupControlSparkle = new DevExpress.XtraEditors.GroupControl();
        this.textEditArea75 = new DevExpress.XtraEditors.TextEdit();
        this.textEditArea45 = new DevExpress.XtraEditors.TextEdit();
        this.textEditArea15 = new DevExpress.XtraEditors.TextEdit();
        this.textEditInteger75 = new DevExpress.XtraEditors.TextEdit();
        this.textEditInteger45 = new DevExpress.XtraEditors.TextEdit();
        this.textEditInteger15 = new DevExpress.XtraEditors.TextEdit();
        this.textEditGrade75 = new DevExpress.XtraEditors.TextEdit();
        this.textEditGrade45 = new DevExpress.XtraEditors.TextEdit();
        this.textEditGrade15 = new DevExpress.XtraEditors.TextEdit();
        this.xtraTabPageImages = new DevExpress.XtraTab.XtraTabPage();
        this.xtraScrollableImages = new DevExpress.XtraEditors.XtraScrollableControl();
        DevExpress.XtraEditors.LabelControl labelControl9 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl8 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl7 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl5 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl4 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl3 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl20 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label1 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label2 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label8 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label3 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label7 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label4 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label6 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label5 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl label9 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl1 = new DevExpress.XtraEditors.LabelControl();
        DevExpress.XtraEditors.LabelControl labelControl2 = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize)(this.gridControlColorCoordinates)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewColorCoordinates)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
        this.xtraTabControl.SuspendLayout();
        this.xtraTabPageSpectrum.SuspendLayout();
        this.xtraTabPageInfo.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditFilter.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditResolution.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.serialNoTextBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.instrumentTextBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditSpecular.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textBoxGeometry.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditAperture.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.dateTextBox.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.userTextBox.Properties)).BeginInit();
        this.xtraTabPageCIELab.SuspendLayout();
        this.xtraTabPageSparkle.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditGloss.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGlint25.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGlint45.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGlint75.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditDiffuseCoarseness.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditCoarseness.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditFlop.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGraininess.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditHumidity.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditUnitTemp.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditSurfaceTemp.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControlSparkle)).BeginInit();
        this.groupControlSparkle.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditArea75.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditArea45.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditArea15.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditInteger75.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditInteger45.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditInteger15.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGrade75.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGrade45.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGrade15.Properties)).BeginInit();
        this.xtraTabPageImages.SuspendLayout();
        this.SuspendLayout();
        // 
        // labelControl9
        // 
        labelControl9.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl9.Appearance.Font")));
        labelControl9.Appearance.Options.UseFont = true;
        resources.ApplyResources(labelControl9, "labelControl9");
        labelControl9.Name = "labelControl9";
        // 
        // labelControl8
        // 
        labelControl8.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl8.Appearance.Font")));
        labelControl8.Appearance.Options.UseFont = true;
        resources.ApplyResources(labelControl8, "labelControl8");
        labelControl8.Name = "labelControl8";
        // 
        // labelControl7
        // 
        labelControl7.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl7.Appearance.Font")));
        labelControl7.Appearance.Options.UseFont = true;
        resources.ApplyResources(labelControl7, "labelControl7");
        labelControl7.Name = "labelControl7";
        // 
        // labelControl5
        // 
        resources.ApplyResources(labelControl5, "labelControl5");
        labelControl5.Name = "labelControl5";
        // 
        // labelControl4
        // 
        resources.ApplyResources(labelControl4, "labelControl4");
        labelControl4.Name = "labelControl4";
        // 
        // labelControl3
        // 
        resources.ApplyResources(labelControl3, "labelControl3");
        labelControl3.Name = "labelControl3";
        // 
        // labelControl20
        // 
        resources.ApplyResources(labelControl20, "labelControl20");
        labelControl20.Name = "labelControl20";
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // label8
        // 
        resources.ApplyResources(label8, "label8");
        label8.Name = "label8";
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // label7
        // 
        resources.ApplyResources(label7, "label7");
        label7.Name = "label7";
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // label6
        // 
        resources.ApplyResources(label6, "label6");
        label6.Name = "label6";
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // label9
        // 
        resources.ApplyResources(label9, "label9");
        label9.Name = "label9";
        // 
        // labelControl1
        // 
        resources.ApplyResources(labelControl1, "labelControl1");
        labelControl1.Name = "labelControl1";
        // 
        // labelControl2
        // 
        resources.ApplyResources(labelControl2, "labelControl2");
        labelControl2.Name = "labelControl2";
        // 
        // labelControlCoarseness
        // 
        resources.ApplyResources(this.labelControlCoarseness, "labelControlCoarseness");
        this.labelControlCoarseness.Name = "labelControlCoarseness";
        // 
        // labelControlGraininess
        // 
        resources.ApplyResources(this.labelControlGraininess, "labelControlGraininess");
        this.labelControlGraininess.Name = "labelControlGraininess";
        // 
        // labelControlDiffCoarseness
        // 
        resources.ApplyResources(this.labelControlDiffCoarseness, "labelControlDiffCoarseness");
        this.labelControlDiffCoarseness.Name = "labelControlDiffCoarseness";
        // 
        // labelControlFlop
        // 
        resources.ApplyResources(this.labelControlFlop, "labelControlFlop");
        this.labelControlFlop.Name = "labelControlFlop";
        // 
        // labelControlSurfaceTemp
        // 
        resources.ApplyResources(this.labelControlSurfaceTemp, "labelControlSurfaceTemp");
        this.labelControlSurfaceTemp.Name = "labelControlSurfaceTemp";
        // 
        // labelControlHumidity
        // 
        resources.ApplyResources(this.labelControlHumidity, "labelControlHumidity");
        this.labelControlHumidity.Name = "labelControlHumidity";
        // 
        // labelControlUnitTemp
        // 
        resources.ApplyResources(this.labelControlUnitTemp, "labelControlUnitTemp");
        this.labelControlUnitTemp.Name = "labelControlUnitTemp";
        // 
        // gridControlColorCoordinates
        // 
        resources.ApplyResources(this.gridControlColorCoordinates, "gridControlColorCoordinates");
        this.gridControlColorCoordinates.MainView = this.gridViewColorCoordinates;
        this.gridControlColorCoordinates.Name = "gridControlColorCoordinates";
        this.gridControlColorCoordinates.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewColorCoordinates});
        // 
        // gridViewColorCoordinates
        // 
        this.gridViewColorCoordinates.ActiveFilterEnabled = false;
        this.gridViewColorCoordinates.GridControl = this.gridControlColorCoordinates;
        this.gridViewColorCoordinates.Name = "gridViewColorCoordinates";
        this.gridViewColorCoordinates.OptionsCustomization.AllowColumnMoving = false;
        this.gridViewColorCoordinates.OptionsCustomization.AllowColumnResizing = false;
        this.gridViewColorCoordinates.OptionsCustomization.AllowFilter = false;
        this.gridViewColorCoordinates.OptionsCustomization.AllowGroup = false;
        this.gridViewColorCoordinates.OptionsCustomization.AllowSort = false;
        this.gridViewColorCoordinates.OptionsView.EnableAppearanceEvenRow = true;
        this.gridViewColorCoordinates.OptionsView.EnableAppearanceOddRow = true;
        this.gridViewColorCoordinates.OptionsView.ShowGroupPanel = false;
        this.gridViewColorCoordinates.OptionsView.ShowIndicator = false;
        // 
        // qcSpectrumChart
        // 
        resources.ApplyResources(this.qcSpectrumChart, "qcSpectrumChart");
        this.qcSpectrumChart.LookAndFeel.UseDefaultLookAndFeel = false;
        this.qcSpectrumChart.Name = "qcSpectrumChart";
        this.qcSpectrumChart.SelectedSampleOids = null;
        this.qcSpectrumChart.SettingsName = "MeasurementDetails";
        // 
        // xtraTabControl
        // 
        resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
        this.xtraTabControl.Name = "xtraTabControl";
        this.xtraTabControl.SelectedTabPage = this.xtraTabPageSpectrum;
        this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageInfo,
            this.xtraTabPageSpectrum,
            this.xtraTabPageCIELab,
            this.xtraTabPageSparkle,
            this.xtraTabPageImages});
        // 
        // xtraTabPageSpectrum
        // 
        this.xtraTabPageSpectrum.Controls.Add(this.qcSpectrumChart);
        this.xtraTabPageSpectrum.Name = "xtraTabPageSpectrum";
        resources.ApplyResources(this.xtraTabPageSpectrum, "xtraTabPageSpectrum");
        // 
        // xtraTabPageInfo
        // 
        this.xtraTabPageInfo.Controls.Add(this.textEditFilter);
        this.xtraTabPageInfo.Controls.Add(label9);
        this.xtraTabPageInfo.Controls.Add(this.textEditResolution);
        this.xtraTabPageInfo.Controls.Add(this.serialNoTextBox);
        this.xtraTabPageInfo.Controls.Add(this.instrumentTextBox);
        this.xtraTabPageInfo.Controls.Add(this.textEditSpecular);
        this.xtraTabPageInfo.Controls.Add(this.textBoxGeometry);
        this.xtraTabPageInfo.Controls.Add(this.textEditAperture);
        this.xtraTabPageInfo.Controls.Add(label8);
        this.xtraTabPageInfo.Controls.Add(label3);
        this.xtraTabPageInfo.Controls.Add(label7);
        this.xtraTabPageInfo.Controls.Add(label4);
        this.xtraTabPageInfo.Controls.Add(label6);
        this.xtraTabPageInfo.Controls.Add(label5);
        this.xtraTabPageInfo.Controls.Add(this.dateTextBox);
        this.xtraTabPageInfo.Controls.Add(this.userTextBox);
        this.xtraTabPageInfo.Controls.Add(label1);
        this.xtraTabPageInfo.Controls.Add(label2);
        this.xtraTabPageInfo.Name = "xtraTabPageInfo";
        resources.ApplyResources(this.xtraTabPageInfo, "xtraTabPageInfo");
        // 
        // textEditFilter
        // 
        resources.ApplyResources(this.textEditFilter, "textEditFilter");
        this.textEditFilter.Name = "textEditFilter";
        this.textEditFilter.Properties.ReadOnly = true;
        // 
        // textEditResolution
        // 
        resources.ApplyResources(this.textEditResolution, "textEditResolution");
        this.textEditResolution.Name = "textEditResolution";
        this.textEditResolution.Properties.ReadOnly = true;
        // 
        // serialNoTextBox
        // 
        resources.ApplyResources(this.serialNoTextBox, "serialNoTextBox");
        this.serialNoTextBox.Name = "serialNoTextBox";
        this.serialNoTextBox.Properties.ReadOnly = true;
        // 
        // instrumentTextBox
        // 
        resources.ApplyResources(this.instrumentTextBox, "instrumentTextBox");
        this.instrumentTextBox.Name = "instrumentTextBox";
        this.instrumentTextBox.Properties.ReadOnly = true;
        // 
        // textEditSpecular
        // 
        resources.ApplyResources(this.textEditSpecular, "textEditSpecular");
        this.textEditSpecular.Name = "textEditSpecular";
        this.textEditSpecular.Properties.ReadOnly = true;
        // 
        // textBoxGeometry
        // 
        resources.ApplyResources(this.textBoxGeometry, "textBoxGeometry");
        this.textBoxGeometry.Name = "textBoxGeometry";
        this.textBoxGeometry.Properties.ReadOnly = true;
        // 
        // textEditAperture
        // 
        resources.ApplyResources(this.textEditAperture, "textEditAperture");
        this.textEditAperture.Name = "textEditAperture";
        this.textEditAperture.Properties.ReadOnly = true;
        // 
        // dateTextBox
        // 
        resources.ApplyResources(this.dateTextBox, "dateTextBox");
        this.dateTextBox.Name = "dateTextBox";
        this.dateTextBox.Properties.ReadOnly = true;
        // 
        // userTextBox
        // 
        resources.ApplyResources(this.userTextBox, "userTextBox");
        this.userTextBox.Name = "userTextBox";
        this.userTextBox.Properties.ReadOnly = true;
        // 
        // xtraTabPageCIELab
        // 
        this.xtraTabPageCIELab.Controls.Add(this.gridControlColorCoordinates);
        this.xtraTabPageCIELab.Name = "xtraTabPageCIELab";
        resources.ApplyResources(this.xtraTabPageCIELab, "xtraTabPageCIELab");
        // 
        // xtraTabPageSparkle
        // 
        this.xtraTabPageSparkle.Controls.Add(this.spinEditGloss);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlGloss);
        this.xtraTabPageSparkle.Controls.Add(labelControl2);
        this.xtraTabPageSparkle.Controls.Add(labelControl1);
        this.xtraTabPageSparkle.Controls.Add(this.textEditGlint25);
        this.xtraTabPageSparkle.Controls.Add(this.textEditGlint45);
        this.xtraTabPageSparkle.Controls.Add(this.textEditGlint75);
        this.xtraTabPageSparkle.Controls.Add(this.textEditDiffuseCoarseness);
        this.xtraTabPageSparkle.Controls.Add(this.textEditCoarseness);
        this.xtraTabPageSparkle.Controls.Add(this.textEditFlop);
        this.xtraTabPageSparkle.Controls.Add(this.textEditGraininess);
        this.xtraTabPageSparkle.Controls.Add(this.textEditHumidity);
        this.xtraTabPageSparkle.Controls.Add(labelControl20);
        this.xtraTabPageSparkle.Controls.Add(this.textEditUnitTemp);
        this.xtraTabPageSparkle.Controls.Add(this.textEditSurfaceTemp);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlSurfaceTemp);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlHumidity);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlUnitTemp);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlFlop);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlDiffCoarseness);
        this.xtraTabPageSparkle.Controls.Add(this.groupControlSparkle);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlCoarseness);
        this.xtraTabPageSparkle.Controls.Add(this.labelControlGraininess);
        this.xtraTabPageSparkle.Name = "xtraTabPageSparkle";
        resources.ApplyResources(this.xtraTabPageSparkle, "xtraTabPageSparkle");
        // 
        // spinEditGloss
        // 
        this.spinEditGloss.DoubleValue = 0D;
        resources.ApplyResources(this.spinEditGloss, "spinEditGloss");
        this.spinEditGloss.MaxValue = 0M;
        this.spinEditGloss.MinValue = 0M;
        this.spinEditGloss.Name = "spinEditGloss";
        this.spinEditGloss.Properties.Appearance.Options.UseTextOptions = true;
        this.spinEditGloss.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.spinEditGloss.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
        this.spinEditGloss.Properties.DisplayFormat.FormatString = "f2";
        this.spinEditGloss.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditGloss.Properties.EditFormat.FormatString = "f2";
        this.spinEditGloss.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditGloss.Properties.Increment = 0.01M;
        this.spinEditGloss.Properties.Mask.EditMask = resources.GetString("spinEditGloss.Properties.Mask.EditMask");
        this.spinEditGloss.Properties.MaxValue = 2147483647M;
        this.spinEditGloss.EditValueChanged += new System.EventHandler(this.spinEditGloss_EditValueChanged);
        // 
        // labelControlGloss
        // 
        resources.ApplyResources(this.labelControlGloss, "labelControlGloss");
        this.labelControlGloss.Name = "labelControlGloss";
        // 
        // textEditGlint25
        // 
        resources.ApplyResources(this.textEditGlint25, "textEditGlint25");
        this.textEditGlint25.Name = "textEditGlint25";
        this.textEditGlint25.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditGlint25.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditGlint25.Properties.ReadOnly = true;
        // 
        // textEditGlint45
        // 
        resources.ApplyResources(this.textEditGlint45, "textEditGlint45");
        this.textEditGlint45.Name = "textEditGlint45";
        this.textEditGlint45.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditGlint45.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditGlint45.Properties.ReadOnly = true;
        // 
        // textEditGlint75
        // 
        resources.ApplyResources(this.textEditGlint75, "textEditGlint75");
        this.textEditGlint75.Name = "textEditGlint75";
        this.textEditGlint75.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditGlint75.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditGlint75.Properties.ReadOnly = true;
        // 
        // textEditDiffuseCoarseness
        // 
        resources.ApplyResources(this.textEditDiffuseCoarseness, "textEditDiffuseCoarseness");
        this.textEditDiffuseCoarseness.Name = "textEditDiffuseCoarseness";
        this.textEditDiffuseCoarseness.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditDiffuseCoarseness.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditDiffuseCoarseness.Properties.ReadOnly = true;
        // 
        // textEditCoarseness
        // 
        resources.ApplyResources(this.textEditCoarseness, "textEditCoarseness");
        this.textEditCoarseness.Name = "textEditCoarseness";
        this.textEditCoarseness.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditCoarseness.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditCoarseness.Properties.ReadOnly = true;
        // 
        // textEditFlop
        // 
        resources.ApplyResources(this.textEditFlop, "textEditFlop");
        this.textEditFlop.Name = "textEditFlop";
        this.textEditFlop.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditFlop.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditFlop.Properties.ReadOnly = true;
        // 
        // textEditGraininess
        // 
        resources.ApplyResources(this.textEditGraininess, "textEditGraininess");
        this.textEditGraininess.Name = "textEditGraininess";
        this.textEditGraininess.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditGraininess.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditGraininess.Properties.ReadOnly = true;
        // 
        // textEditHumidity
        // 
        resources.ApplyResources(this.textEditHumidity, "textEditHumidity");
        this.textEditHumidity.Name = "textEditHumidity";
        this.textEditHumidity.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditHumidity.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditHumidity.Properties.ReadOnly = true;
        // 
        // textEditUnitTemp
        // 
        resources.ApplyResources(this.textEditUnitTemp, "textEditUnitTemp");
        this.textEditUnitTemp.Name = "textEditUnitTemp";
        this.textEditUnitTemp.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditUnitTemp.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditUnitTemp.Properties.ReadOnly = true;
        // 
        // textEditSurfaceTemp
        // 
        resources.ApplyResources(this.textEditSurfaceTemp, "textEditSurfaceTemp");
        this.textEditSurfaceTemp.Name = "textEditSurfaceTemp";
        this.textEditSurfaceTemp.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditSurfaceTemp.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditSurfaceTemp.Properties.ReadOnly = true;
        // 
        // groupControlSparkle
        // 
        this.groupControlSparkle.Controls.Add(this.textEditArea75);
        this.groupControlSparkle.Controls.Add(this.textEditArea45);
        this.groupControlSparkle.Controls.Add(this.textEditArea15);
        this.groupControlSparkle.Controls.Add(this.textEditInteger75);
        this.groupControlSparkle.Controls.Add(this.textEditInteger45);
        this.groupControlSparkle.Controls.Add(this.textEditInteger15);
        this.groupControlSparkle.Controls.Add(this.textEditGrade75);
        this.groupControlSparkle.Controls.Add(this.textEditGrade45);
        this.groupControlSparkle.Controls.Add(this.textEditGrade15);
        this.groupControlSparkle.Controls.Add(labelControl5);
        this.groupControlSparkle.Controls.Add(labelControl3);
        this.groupControlSparkle.Controls.Add(labelControl4);
        this.groupControlSparkle.Controls.Add(labelControl7);
        this.groupControlSparkle.Controls.Add(labelControl8);
        this.groupControlSparkle.Controls.Add(labelControl9);
        resources.ApplyResources(this.groupControlSparkle, "groupControlSparkle");
        this.groupControlSparkle.Name = "groupControlSparkle";
        // 
        // textEditArea75
        // 
        resources.ApplyResources(this.textEditArea75, "textEditArea75");
        this.textEditArea75.Name = "textEditArea75";
        this.textEditArea75.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditArea75.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditArea75.Properties.ReadOnly = true;
        // 
        // textEditArea45
        // 
        resources.ApplyResources(this.textEditArea45, "textEditArea45");
        this.textEditArea45.Name = "textEditArea45";
        this.textEditArea45.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditArea45.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditArea45.Properties.ReadOnly = true;
        // 
        // textEditArea15
        // 
        resources.ApplyResources(this.textEditArea15, "textEditArea15");
        this.textEditArea15.Name = "textEditArea15";
        this.textEditArea15.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditArea15.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditArea15.Properties.ReadOnly = true;
        // 
        // textEditInteger75
        // 
        resources.ApplyResources(this.textEditInteger75, "textEditInteger75");
        this.textEditInteger75.Name = "textEditInteger75";
        this.textEditInteger75.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditInteger75.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditInteger75.Properties.ReadOnly = true;
        // 
        // textEditInteger45
        // 
        resources.ApplyResources(this.textEditInteger45, "textEditInteger45");
        this.textEditInteger45.Name = "textEditInteger45";
        this.textEditInteger45.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditInteger45.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditInteger45.Properties.ReadOnly = true;
        // 
        // textEditInteger15
        // 
        resources.ApplyResources(this.textEditInteger15, "textEditInteger15");
        this.textEditInteger15.Name = "textEditInteger15";
        this.textEditInteger15.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditInteger15.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditInteger15.Properties.ReadOnly = true;
        // 
        // textEditGrade75
        // 
        resources.ApplyResources(this.textEditGrade75, "textEditGrade75");
        this.textEditGrade75.Name = "textEditGrade75";
        this.textEditGrade75.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditGrade75.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditGrade75.Properties.ReadOnly = true;
        // 
        // textEditGrade45
        // 
        resources.ApplyResources(this.textEditGrade45, "textEditGrade45");
        this.textEditGrade45.Name = "textEditGrade45";
        this.textEditGrade45.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditGrade45.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditGrade45.Properties.ReadOnly = true;
        // 
        // textEditGrade15
        // 
        resources.ApplyResources(this.textEditGrade15, "textEditGrade15");
        this.textEditGrade15.Name = "textEditGrade15";
        this.textEditGrade15.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditGrade15.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditGrade15.Properties.ReadOnly = true;
        // 
        // xtraTabPageImages
        // 
        this.xtraTabPageImages.Controls.Add(this.xtraScrollableImages);
        this.xtraTabPageImages.Name = "xtraTabPageImages";
        resources.ApplyResources(this.xtraTabPageImages, "xtraTabPageImages");
        // 
        // xtraScrollableImages
        // 
        resources.ApplyResources(this.xtraScrollableImages, "xtraScrollableImages");
        this.xtraScrollableImages.Name = "xtraScrollableImages";
        // 
        // MeasurementDetailsControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.xtraTabControl);
        this.Name = "MeasurementDetailsControl";
        ((System.ComponentModel.ISupportInitialize)(this.gridControlColorCoordinates)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewColorCoordinates)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
        this.xtraTabControl.ResumeLayout(false);
        this.xtraTabPageSpectrum.ResumeLayout(false);
        this.xtraTabPageInfo.ResumeLayout(false);
        this.xtraTabPageInfo.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditFilter.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditResolution.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.serialNoTextBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.instrumentTextBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditSpecular.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textBoxGeometry.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditAperture.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.dateTextBox.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.userTextBox.Properties)).EndInit();
        this.xtraTabPageCIELab.ResumeLayout(false);
        this.xtraTabPageSparkle.ResumeLayout(false);
        this.xtraTabPageSparkle.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditGloss.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGlint25.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGlint45.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGlint75.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditDiffuseCoarseness.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditCoarseness.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditFlop.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGraininess.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditHumidity.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditUnitTemp.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditSurfaceTemp.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControlSparkle)).EndInit();
        this.groupControlSparkle.ResumeLayout(false);
        this.groupControlSparkle.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditArea75.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditArea45.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditArea15.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditInteger75.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditInteger45.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditInteger15.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGrade75.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGrade45.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditGrade15.Properties)).EndInit();
        this.xtraTabPageImages.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
