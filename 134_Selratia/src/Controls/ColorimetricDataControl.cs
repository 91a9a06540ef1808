/*
 * Shows a colorimetric comparison table for a target sample against an optional physical sample
 * and an optional predicted recipe, and builds parallel string lists of the same cells for
 * printing. Callers assign the samples, calculation and formulation parameters, backing and
 * colorant set through properties or the RecipeSequence setter, then call UpdateColorimetricData;
 * setters never refresh on their own. UpdateColorimetricData works out which samples carry data,
 * computes coordinates, contrast, opacity, thickness and colour differences with calculators
 * resolved from the service locator, and fills the bound table and the print lists in one fixed
 * row order. BeginInit and EndInit hold updates back so a batch of assignments leads to one
 * refresh, and the row-height handler shares the grid height between the header and the data rows.
 */
namespace Selratia.Controls;

/// <summary>
/// Implements ISupportInitialize so callers can bracket several property assignments and get a
/// single table rebuild in EndInit instead of none or many.
/// </summary>
public class ColorimetricDataControl : Selratia.Controls.UI.DetachableUserControl, System.ComponentModel.ISupportInitialize
{
    /// <summary>
    /// InitializeComponent has to run first because it creates the grid, view and columns that the
    /// following lines set captions and the data source on.
    /// </summary>
    public ColorimetricDataControl()
    {
        this.InitializeComponent();
        // The ?. operator yields null when the locator has no ObjectFactory, and the trailing !
        // only silences the nullable warning, so in that case the field holds null.
        Selratia.Colorimetry.ColorimetricCalculator calculator = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Selratia.Colorimetry.ColorimetricCalculator>()!;

        this.colorimetricCalculator = calculator;
        this.colorimetricCalculator = calculator;
        // Resolved the same way; UpdateColorimetricData uses it to turn over-white and over-black
        // Y values into an opacity for each sample that has both spectra.
        this.contrastOpacityTransparencyCalculator = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Selratia.Domain.Interfaces.Computation.IContrastOpacityTransparencyCalculator>()!;
        this.spectrumAddSubstract = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Selratia.Domain.Interfaces.Computation.ISpectrumAddSubstract>()!;
        // Both delta column headers show only the Δ symbol, because each delta column is placed
        // directly after the value column it compares with the target.
        this.colDeltaPredicted.Caption = "Δ";
        this.colDeltaPhysicalSample.Caption = "Δ";
        // Bound once here: the table instance is readonly and every update clears and refills this
        // same table, so the grid binding stays valid across refreshes.
        this.gridControlColorimetricData.DataSource = this.colorimetricData.ColorimetricData;
    }

    /// <summary>
    /// Target sample whose values fill the Target column; while it is null UpdateColorimetricData
    /// returns without touching the grid. The getter returns the field unchecked despite the
    /// non-nullable type.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public Selratia.BusinessObject.SampleBO Target {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.target!; }
        [System.Diagnostics.DebuggerStepThrough]
        set { this.target = value; }
    }

    /// <summary>
    /// Optional physical sample; UpdateColorimetricData treats it as present only when it has at
    /// least one Sample row and at least one Sample_Spectrum row.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public Selratia.BusinessObject.SampleBO PhysicalSample {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.physicalSample!; }
        [System.Diagnostics.DebuggerStepThrough]
        set { this.physicalSample = value; }
    }

    /// <summary>
    /// Optional predicted recipe, counted as present under the same rule as the physical sample: at
    /// least one Sample row and one Sample_Spectrum row.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public Selratia.BusinessObject.SampleBO PredictedRecipe {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.predictedRecipe!; }
        [System.Diagnostics.DebuggerStepThrough]
        set { this.predictedRecipe = value; }
    }

    /// <summary>
    /// Needed by every update that gets past the guard: row 0 of CalculationParameters supplies the
    /// delta type, weights, digits and flags, and the Light table must have at least one row.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS CalculationParameters {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.calculationParameters!; }
        [System.Diagnostics.DebuggerStepThrough]
        set { this.calculationParameters = value; }
    }

    /// <summary>
    /// Row 0 of FormulationParameter supplies the thickness definition; UpdateColorimetricData
    /// reads it on every run that passes the guard, so this must be set before then.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS FormulationParameters {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.formulationParameters!; }
        [System.Diagnostics.DebuggerStepThrough]
        set { this.formulationParameters = value; }
    }

    /// <summary>
    /// Only its spectrum row count is read: more than one spectrum row switches on the contrast and
    /// opacity rows of the table.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public Selratia.BusinessObject.SampleBO Backing {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.backing!; }
        [System.Diagnostics.DebuggerStepThrough]
        set { this.backing = value; }
    }

    /// <summary>
    /// Supplies the thickness unit and, through its first colorant set row, the default thickness
    /// that relative thickness percentages are divided by.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public Selratia.BusinessObject.ColorantSetBO ColorantSetBO {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.colorantSetBo!; }
        [System.Diagnostics.DebuggerStepThrough]
        set { this.colorantSetBo = value; }
    }

    /// <summary>
    /// Returns the live list, which each update clears and refills with one entry per visible
    /// column; every entry written by this class is an empty string.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public System.Collections.Generic.IList<string> ColorimetricDataTitles
    {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.colorimetricDataTitles; }
    }

    /// <summary>
    /// Print headings, one per visible column in display order: an empty heading for the label
    /// column, then localized target, sample, delta and predicted headings as the data case
    /// requires.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public System.Collections.Generic.IList<string> ColorimetricDataCaptions
    {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.colorimetricDataCaptions; }
    }

    /// <summary>
    /// One background colour per print column, parallel to the captions: label and target columns
    /// use their own colours, a sample column and its delta share the sample colour, and a
    /// predicted column and its delta share the recipe colour.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public System.Collections.Generic.IList<System.Drawing.Color> ColorimetricSelveRas
    {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.colorimetricSelveRas; }
    }

    /// <summary>
    /// One inner list per table row, in grid row order; each starts with the row label followed by
    /// the cells in caption order, so in the all-three case a list holds seven strings: label,
    /// target, sample, sample delta, predicted, predicted delta.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.Browsable(false)]
    public System.Collections.Generic.IList<System.Collections.Generic.IList<string>> ColorimetricDataValues
    {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.colorimetricDataValues; }
    }

    /// <summary>
    /// Reports the flag left by the last update that had target data; true switches the index rows
    /// from metamerism values with MI labels to colour inconstancy values with CI labels.
    /// </summary>
    [System.ComponentModel.Category(category: "ColorimetricDataControl")]
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Browsable(false)]
    public bool ShowColorInconstancy
    {
        [System.Diagnostics.DebuggerStepThrough]
        get { return this.showColorInconstancy; }
    }

    /// <summary>
    /// Write-only shortcut that fills the inputs from one recipe sequence; it does not call
    /// UpdateColorimetricData, so the caller still has to trigger the refresh.
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility(visibility: System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public Selratia.BusinessObject.RecipeSequenceImpl RecipeSequence {
        set {
            this.Backing = value.TargetBacking.SampleBO;
            this.CalculationParameters = value.CalculationParametersBO;
            this.FormulationParameters = value.FormulationParametersBO;

            // A null physical or predicted sample in the sequence skips the assignment, so
            // whatever sample was set before stays in place for the next update.
            if (value.PhysicalSample != null) {
                this.PhysicalSample = value.PhysicalSample.SampleBO.GetSingleSampleDS(value.PhysicalSample.OID);
            }

            if (value.PredictedSample != null) {
                this.PredictedRecipe = value.PredictedSample.SampleBO.GetSingleSampleDS(value.PredictedSample.OID);
            }

            // Assigned without a null check, so the sequence must carry a target sample; it is set
            // last, after the parameters it will be computed with.
            this.Target = value.TargetSample.SampleBO.GetSingleSampleDS(value.TargetSample.OID);
        }
    }
    
    /// <summary>
    /// Makes the header and data rows together fill the grid height, with every line capped at 1.8
    /// font heights so a tall control does not produce oversized rows.
    /// </summary>
    private void gridViewColorimetricData_CalcRowHeight(object sender, DevExpress.XtraGrid.Views.Grid.RowHeightEventArgs eventArgs)
    {
        // Cap per line: 1.8 times the font height, truncated to whole pixels; a font height of 13
        // gives 23.
        int MIN_TO_LINE_HEIGHT = (int) (1.8 * this.gridControlColorimetricData.Font.GetHeight());
        // The extra line counts the column header panel, so ten table rows divide the height by
        // eleven.
        int numOfLines = this.colorimetricData.ColorimetricData.Count + 1;
        int rowHeight = this.gridControlColorimetricData.Height / numOfLines;

        rowHeight = System.Math.Min(MIN_TO_LINE_HEIGHT, rowHeight);
        eventArgs.RowHeight = rowHeight;

        // The header takes its share plus the pixels lost to integer division, still capped.
        // Example: height 200 and 11 lines give rows of 18 and a header of min(23, 18 + 200 - 198)
        // = 20.
        this.gridViewColorimetricData.ColumnPanelRowHeight = System.Math.Min(MIN_TO_LINE_HEIGHT,
            rowHeight + this.gridControlColorimetricData.Height - numOfLines * rowHeight);
    }

    /// <summary>
    /// Rebuilds the table and the print lists from the current inputs; besides Target it needs
    /// CalculationParameters, FormulationParameters, Backing and ColorantSetBO to be set, and
    /// expects the data of each present sample to have a first spectrum row.
    /// </summary>
    public void UpdateColorimetricData()
    {
        // During BeginInit/EndInit, and while no target is set, the call does nothing; EndInit
        // runs it once afterwards.
        if (this.inInit || this.target == null) {
            return;
        }

        // Suspends grid redraws while the bound table is cleared and refilled, so the grid is
        // repainted once at EndUpdate rather than per changed row.
        this.gridControlColorimetricData.BeginUpdate();
        // Every output is cleared so no value of a previous sample survives; the table itself is
        // reused because it is the grid's data source.
        this.colorimetricData.Clear();
        this.colorimetricDataValues.Clear();
        this.colorimetricSelveRas.Clear();
        this.colorimetricDataCaptions.Clear();
        this.colorimetricDataTitles.Clear();

        var literals = Selratia.Localization.Abstractions.Literals.Instance;

        ColorimetricDataControl.COLORIMETRIC_DATA_CASE dataCase;
        // A sample counts only with both a Sample row and a Sample_Spectrum row; a sample with
        // rows but no spectrum is treated as absent.
        var hasPhysicalData = this.physicalSample != null && this.physicalSample.Sample.Count > 0 && this.physicalSample.Sample_Spectrum.Count > 0;
        var hasRecipeData = this.predictedRecipe != null && this.predictedRecipe.Sample.Count > 0 && this.predictedRecipe.Sample_Spectrum.Count > 0;

        // Checked in this order, so a target without sample or spectrum rows gives HAS_NONE
        // whatever else is present. Example: target and physical sample with data, recipe without
        // spectrum, gives HAS_PHYSICAL_SAMPLE.
        if (this.target.Sample.Count < 1 || this.target.Sample_Spectrum.Count < 1) {
            dataCase = ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_NONE;
        }
        else if (!hasPhysicalData && !hasRecipeData) {
            dataCase = ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_TARGET_ONLY;
        }
        else if (!hasPhysicalData) {
            dataCase = ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PREDICTED;
        }
        else if (!hasRecipeData) {
            dataCase = ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PHYSICAL_SAMPLE;
        }
        else {
            dataCase = ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE;
        }

        // Light row 0 gives the main illuminant and observer; rows 1 to 3 give the conditions of
        // the three index rows. Missing rows are added to the held dataset itself as D50 rows with
        // row 0's observer, so one Light row becomes four, and at least one must exist.
        var calculationParameter = this.calculationParameters!.Light;
        while (calculationParameter.Count < 4) {
            calculationParameter.AddLightRow(this.calculationParameters.CalculationParameters[0], (string)Selratia.Domain.Constants.StdIlluminant.D50, calculationParameter[0].Observer);
        }

        var illuminant = calculationParameter[0].Illuminant;
        var observer = calculationParameter[0].Observer;
        // These main conditions are used for the coordinates of all three samples and for both
        // colour difference calls.
        var conditions = new Selratia.Colorimetry.CoordCalcConditionImpl(observer: observer, illuminant: illuminant);

        var illuminantCI_1 = calculationParameter[1].Illuminant;
        var observerCI_1 = calculationParameter[1].Observer;
        var illuminantCI_2 = calculationParameter[2].Illuminant;
        var observerCI_2 = calculationParameter[2].Observer;
        var illuminantCI_3 = calculationParameter[3].Illuminant;
        var observerCI_3 = calculationParameter[3].Observer;

        // Contrast defaults to 0 and opacity to NaN, which the table prints as "-"; each stays at
        // its default when its sample is absent from the data case.
        double targetContrast = 0, targetRecipeContrast = 0, targetPhysicalSampleContrast = 0;
        double targetRecipeOpacity = double.NaN, targetPhysicalSampleOpacity = double.NaN, targetOpacity = double.NaN;
        double targetThickness = 0, physicalSampleThickness = 0, predictedThickness = 0;

        Selratia.Biz.Datasets.ColorCoordinateDS? physicalSampleColors = null;
        Selratia.Biz.Datasets.ColorCoordinateDS? predictedColors = null;
        Selratia.Biz.Datasets.ColorCoordinateDS? targetColors = null;

        // Default angle sequence 1 is only a starting value; each sample branch replaces it with
        // the sample's own default angle sequence before it is used.
        int defaultAngleSequenceTarget = 1, defaultAngleSequencePhysicalSample = 1, defaultAngleSequencePredicted = 1;

        Selratia.Domain.Interfaces.Computation.ISpectrumDescriptor? predictedDescriptor = null;
        Selratia.Domain.Interfaces.Computation.ISpectrumDescriptor? physicalSampleDescriptor = null;
        Selratia.Domain.Interfaces.Computation.ISpectrumDescriptor? targetDescriptor = null;
        // The stored integer is cast to the delta type, which decides both the headline label text
        // and which total difference field of the result is shown.
        Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE deltaType
            = (Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE)this.calculationParameters.CalculationParameters[0].DeltaType;
        // The three weights go to both colour difference calls and, for CMC, E2000 and E94, into
        // the headline label.
        double K1 = this.calculationParameters.CalculationParameters[0].K1,
            K2 = this.calculationParameters.CalculationParameters[0].K2,
            K3 = this.calculationParameters.CalculationParameters[0].K3;
        // Each flag adds one index row to the table and print lists; the row indexes computed
        // further down follow these same flags.
        bool showMetamerism1 = this.calculationParameters.CalculationParameters[0].ShowMetamerism1,
            showMetamerism2 = this.calculationParameters.CalculationParameters[0].ShowMetamerism2,
            showMetamerism3 = this.calculationParameters.CalculationParameters[0].ShowMetamerism3;
        // Contrast and opacity rows appear only when the backing sample has more than one spectrum
        // row.
        bool showContrast = ((Selratia.Biz.Datasets.SampleDS)this.backing!).Spectrum.Count > 1;

        bool showSpecialLCHValues = this.calculationParameters.CalculationParameters[0].ShowSpecialLCHDeltaValues;
        // A missing filter standard status falls back to "StatusT"; it and the relative mode flags
        // below are passed unchanged to the colour difference calculations.
        var filterStandardStatus = this.calculationParameters.CalculationParameters[0].IsFilterStandardStatusNull() ? "StatusT" : this.calculationParameters.CalculationParameters[0].FilterStandardStatus;
        bool statusRelativeMode = this.calculationParameters.CalculationParameters[0].StatusRelativeMode;
        bool densityLambdaMaxRelativeMode = this.calculationParameters.CalculationParameters[0].DensityLambdaMaxRelativeMode;
        bool densityDinRelativeMode = this.calculationParameters.CalculationParameters[0].DensityDinRelativeMode;
        bool densityIsoERelativeMode = this.calculationParameters.CalculationParameters[0].DensityIsoERelativeMode;
        bool densityIsoTRelativeMode = this.calculationParameters.CalculationParameters[0].DensityIsoTRelativeMode;

        // Sample-minus-target differences; they remain 0 when the sample they belong to is absent.
        double deltaPhysicalSampleContrast = 0;
        double deltaPhysicalSampleOpacity = 0;
        double deltaPredictedContrast = 0;
        double deltaPredictedOpacity = 0;

        // Four illuminant rows for the colour difference calls, taken from Light rows 0 to 3 but
        // all paired with the main observer from row 0.
        var CIilluminants = new Selratia.Biz.Datasets.IlluminantDS();
        for (int i = 0; i < 4; i++) {
            CIilluminants.Illuminant.AddIlluminantRow(calculationParameter[i].Illuminant, observer, true);
        }

        // Computation
        Selratia.Biz.Datasets.ColorDifferenceDS? colorDifference = null;
        Selratia.Biz.Datasets.ColorDifferenceDS? colorDiferencPhysicalSample = null;
        // Predicted recipe branch: it runs only when the recipe has data, and fills contrast,
        // opacity, thickness, descriptor and coordinates for it.
        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PREDICTED || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE)
        {
            var predictedRecipeSpectrum = this.predictedRecipe!.OverWhiteSpectrum;
            // A null contrast is read as 0, so the contrast cell shows 0 rather than "-".
            targetRecipeContrast = this.predictedRecipe.Sample[0].IsContrastNull() ? 0 : this.predictedRecipe.Sample[0].Contrast;
            // Opacity needs over-black spectra and a default spectrum row in both the over-white
            // and over-black sets; otherwise it is NaN and shows as "-".
            if (this.predictedRecipe.HasOverBlackSpectra && predictedRecipeSpectrum.GetDefaultSpectrumRowIndex() >= 0 && this.predictedRecipe.OverBlackSpectrum.GetDefaultSpectrumRowIndex() >= 0)
            {
                var overWhiteY = predictedRecipeSpectrum.GetOverWhiteSpectrumY();
                var overBlackY = this.predictedRecipe.OverBlackSpectrum.GetOverBlackSpectrumY();
                targetRecipeOpacity = this.contrastOpacityTransparencyCalculator.Opacity(overWhiteY, overBlackY);
            }
            else
            {
                targetRecipeOpacity = double.NaN;
            }
            predictedThickness = this.predictedRecipe.Sample[0].Thickness;
            // The default angle sequence picks which spectrum angle the coordinates are computed
            // from.
            defaultAngleSequencePredicted = Selratia.BusinessObject.SampleBO.GetDefaultAngleSpectrumSequence(this.predictedRecipe.Sample[0]);
            predictedDescriptor = new Selratia.Colorimetry.SpectrumDescriptorImpl(this.predictedRecipe);
            // Coordinates come from the over-white spectrum under the main conditions, honouring
            // the bandpass-corrected state stored with the first spectrum row's conditions.
            predictedColors = Selratia.Colorimetry.ColorCoordinateEx.GetColorCoordinateDs(predictedRecipeSpectrum, predictedDescriptor, conditions, defaultAngleSequencePredicted, predictedRecipeSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
        }
        // Physical sample branch, the same steps as for the predicted recipe applied to the
        // physical sample.
        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PHYSICAL_SAMPLE || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE)
        {
            var physicalSampleSpectrum = this.physicalSample!.OverWhiteSpectrum;
            targetPhysicalSampleContrast = this.physicalSample.Sample[0].IsContrastNull() ? 0 : this.physicalSample.Sample[0].Contrast;
            if (this.physicalSample.HasOverBlackSpectra && physicalSampleSpectrum.GetDefaultSpectrumRowIndex() >= 0 && this.physicalSample.OverBlackSpectrum.GetDefaultSpectrumRowIndex() >= 0)
            {
                var overWhiteY = physicalSampleSpectrum.GetOverWhiteSpectrumY();
                var overBlackY = this.physicalSample.OverBlackSpectrum.GetOverBlackSpectrumY();
                targetPhysicalSampleOpacity = this.contrastOpacityTransparencyCalculator.Opacity(overWhiteY, overBlackY);
            }
            else
            {
                targetPhysicalSampleOpacity = double.NaN;
            }
            physicalSampleThickness = this.physicalSample.Sample[0].Thickness;
            defaultAngleSequencePhysicalSample = Selratia.BusinessObject.SampleBO.GetDefaultAngleSpectrumSequence(this.physicalSample.Sample[0]);
            physicalSampleDescriptor = new Selratia.Colorimetry.SpectrumDescriptorImpl(this.physicalSample);
            physicalSampleColors = Selratia.Colorimetry.ColorCoordinateEx.GetColorCoordinateDs(physicalSampleSpectrum, physicalSampleDescriptor, conditions, defaultAngleSequencePhysicalSample, physicalSampleSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
        }
        // The four listed cases are every case except HAS_NONE, so the target is computed whenever
        // it has sample and spectrum rows.
        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PHYSICAL_SAMPLE || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE
            || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_TARGET_ONLY || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PREDICTED)
        {
            // A null target contrast is read as 0, the same rule as for the other samples.
            targetContrast = this.target!.Sample[0].IsContrastNull() ? 0 : this.target.Sample[0].Contrast;
            // The target additionally needs a positive spectrum count before the over-white and
            // over-black default rows are checked.
            if (this.target.HasOverBlackSpectra && this.target.SpectrumCount > 0 && this.target.OverWhiteSpectrum.GetDefaultSpectrumRowIndex() >= 0 && this.target.OverBlackSpectrum.GetDefaultSpectrumRowIndex() >= 0)
            {
                var overWhiteY = this.target.OverWhiteSpectrum.GetOverWhiteSpectrumY();
                var overBlackY = this.target.OverBlackSpectrum.GetOverBlackSpectrumY();
                targetOpacity = this.contrastOpacityTransparencyCalculator.Opacity(overWhiteY, overBlackY);
            }
            else
            {
                targetOpacity = double.NaN;
            }
            // A missing target thickness is taken as 1, while the other two samples read Thickness
            // directly.
            targetThickness = this.target.Sample[0].IsThicknessNull() ? 1d : this.target.Sample[0].Thickness;
            var spectrumTarget = this.target.OverWhiteSpectrum;

            defaultAngleSequenceTarget = Selratia.BusinessObject.SampleBO.GetDefaultAngleSpectrumSequence(this.target.Sample[0]);
            targetDescriptor = new Selratia.Colorimetry.SpectrumDescriptorImpl(this.target);
            targetColors = Selratia.Colorimetry.ColorCoordinateEx.GetColorCoordinateDs(
                spectrumTarget, targetDescriptor, 
                conditions, defaultAngleSequenceTarget, spectrumTarget.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState()
            );
            // An artificial spectrum origin on the target switches the index rows to colour
            // inconstancy; the flag is only recomputed here, so in HAS_NONE it keeps its value
            // from the previous update.
            if (spectrumTarget.SpectrumConditions[0].Origin
                == Selratia.Spectrometer.Abstractions.Constants.SpectrumOriginType.Artificial.OriginId)
            {
                this.showColorInconstancy = true;
            }
            else
            {
                this.showColorInconstancy = false;
            }
        }
        // Target versus predicted recipe, target passed first; ColorDifference row 0 holds the
        // main difference and rows 1 to 3 are read later for the three index rows.
        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PREDICTED || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE)
        {
            colorDifference = this.colorimetricCalculator.GetColorDifference(
                this.target.OverWhiteSpectrum, defaultAngleSequenceTarget, targetDescriptor!, 
                this.predictedRecipe!.OverWhiteSpectrum, defaultAngleSequencePredicted, predictedDescriptor!, 
                CIilluminants, K1, K2, K3, K1, K2, K1, K2, K3, filterStandardStatus, statusRelativeMode, densityLambdaMaxRelativeMode, densityDinRelativeMode, densityIsoERelativeMode, densityIsoTRelativeMode, 
                Selratia.Domain.Constants.Constants.DEFAULT_WHITEBASE(), conditions,
                (Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.IReadOnlyBlobSample?)null,
                (Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.IReadOnlyBlobSample?)null,
                this.target.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState(),
                this.predictedRecipe.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
            // Sample minus target, e.g. recipe contrast 0.95 and target 0.90 give 0.05; a NaN
            // opacity on either side makes the opacity delta NaN, printed as "-".
            deltaPredictedContrast = targetRecipeContrast - targetContrast;
            deltaPredictedOpacity = targetRecipeOpacity - targetOpacity;
        }

        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PHYSICAL_SAMPLE || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE)
        {
            // Target versus physical sample, with the same arguments apart from the sample
            // spectrum, descriptor, angle sequence and bandpass state.
            colorDiferencPhysicalSample = this.colorimetricCalculator.GetColorDifference(
                this.target.OverWhiteSpectrum, defaultAngleSequenceTarget, targetDescriptor!, 
                this.physicalSample!.OverWhiteSpectrum, defaultAngleSequencePhysicalSample, physicalSampleDescriptor!, 
                CIilluminants, K1, K2, K3, K1, K2, K1, K2, K3, filterStandardStatus, statusRelativeMode, densityLambdaMaxRelativeMode, densityDinRelativeMode, densityIsoERelativeMode, densityIsoTRelativeMode, 
                Selratia.Domain.Constants.Constants.DEFAULT_WHITEBASE(), conditions,
                (Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.IReadOnlyBlobSample?)null,
                (Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.IReadOnlyBlobSample?)null,
                this.target.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState(),
                this.physicalSample.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
            // Same sign convention as for the recipe: physical sample value minus target value.
            deltaPhysicalSampleContrast = targetPhysicalSampleContrast - targetContrast;
            deltaPhysicalSampleOpacity = targetPhysicalSampleOpacity - targetOpacity;
        }

        // All five data columns are hidden first; the switch below assigns a VisibleIndex only to
        // the columns the data case needs, which shows them again in that order.
        this.colDeltaPredicted.Visible = false;
        this.colDeltaPhysicalSample.Visible = false;
        this.colPredicted.Visible = false;
        this.colPhysicalSampleData.Visible = false;
        this.colTarget.Visible = false;
        int columnIter = 0;

        // Each case sets the on-screen column order and appends, in that same order, one caption,
        // title and print colour per column; HAS_NONE assigns nothing, leaving only the label
        // column.
        switch (dataCase)
        {
            case ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE:
                this.colParameter.VisibleIndex = columnIter++;
                this.colTarget.VisibleIndex = columnIter++;
                this.colPhysicalSampleData.VisibleIndex = columnIter++;
                this.colDeltaPhysicalSample.VisibleIndex = columnIter++;
                this.colPredicted.VisibleIndex = columnIter++;
                // Last column of the case, so the counter is not advanced; in the all-three case
                // the indexes run 0 to 5.
                this.colDeltaPredicted.VisibleIndex = columnIter;

                // First print column is the label column: empty heading and the label colour.
                colorimetricDataCaptions.Add("");
                colorimetricDataTitles.Add("");
                colorimetricSelveRas.Add(PrintColumnLabelColor);

                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.TARGET);
                colorimetricDataTitles.Add("");
                colorimetricSelveRas.Add(PrintColumnTargetColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.SAMPLE);
                colorimetricSelveRas.Add(PrintColumnSampleColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.DELTA_SAMPLE);
                colorimetricSelveRas.Add(PrintColumnSampleColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.PREDICTED);
                colorimetricSelveRas.Add(PrintColumnRecipeColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.DELTA_PREDICTED);
                colorimetricSelveRas.Add(PrintColumnRecipeColor);

                break;
            case ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PREDICTED:
                this.colParameter.VisibleIndex = columnIter++;
                this.colTarget.VisibleIndex = columnIter++;
                this.colPredicted.VisibleIndex = columnIter++;
                this.colDeltaPredicted.VisibleIndex = columnIter;

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add("");
                colorimetricSelveRas.Add(PrintColumnLabelColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.TARGET);
                colorimetricSelveRas.Add(PrintColumnTargetColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.PREDICTED);
                colorimetricSelveRas.Add(PrintColumnRecipeColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.DELTA_PREDICTED);
                colorimetricSelveRas.Add(PrintColumnRecipeColor);
                break;
            case ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PHYSICAL_SAMPLE:
                this.colParameter.VisibleIndex = columnIter++;
                this.colTarget.VisibleIndex = columnIter++;
                this.colPhysicalSampleData.VisibleIndex = columnIter++;
                this.colDeltaPhysicalSample.VisibleIndex = columnIter;

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add("");
                colorimetricSelveRas.Add(PrintColumnLabelColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.TARGET);
                colorimetricSelveRas.Add(PrintColumnTargetColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.SAMPLE);
                colorimetricSelveRas.Add(PrintColumnSampleColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.DELTA_SAMPLE);
                colorimetricSelveRas.Add(PrintColumnSampleColor);
                break;
            // Target only: the label column at 0 and the target column at 1, with two print
            // captions.
            case ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_TARGET_ONLY:
                this.colParameter.VisibleIndex = columnIter++;
                this.colTarget.VisibleIndex = columnIter;

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add("");
                colorimetricSelveRas.Add(PrintColumnLabelColor);

                colorimetricDataTitles.Add("");
                colorimetricDataCaptions.Add(Selratia.Localization.Abstractions.LiteralsResx.TARGET);
                colorimetricSelveRas.Add(PrintColumnTargetColor);
                break;
            case ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_NONE:
                break;
        }

        // The physical sample column is headed with the sample's name when it has one, else with
        // the localized sample heading; this is set even when the column is hidden.
        if (hasPhysicalData && !string.IsNullOrEmpty(this.physicalSample!.Sample[0].Name)) {
            this.colPhysicalSampleData.Caption = this.physicalSample.Sample[0].Name;
        }
        else {
            this.colPhysicalSampleData.Caption = Selratia.Localization.Abstractions.LiteralsResx.SAMPLE;
        }

        // Standard numeric format strings: NoDigitsColorimetry 2 gives "f2", so 52.3456 prints as
        // 52.35.
        string digits = "f" + this.calculationParameters.CalculationParameters[0].NoDigitsColorimetry.ToString();
        // Same scheme for thickness values and relative thickness percentages.
        string digitsThickness = "f" + this.calculationParameters.CalculationParameters[0].NoDigitsThickness.ToString();

        // One list per print row; each receives its label first and then one cell per column
        // block, in the order the blocks run below.
        var backs = new System.Collections.Generic.List<string>();
        var M1s = new System.Collections.Generic.List<string>();
        var M2s = new System.Collections.Generic.List<string>();
        var M3s = new System.Collections.Generic.List<string>();
        var Ls = new System.Collections.Generic.List<string>();
        var As = new System.Collections.Generic.List<string>();
        var Bs = new System.Collections.Generic.List<string>();
        var CCs = new System.Collections.Generic.List<string>();
        var HCs = new System.Collections.Generic.List<string>();
        var Cons = new System.Collections.Generic.List<string>();
        var Ops = new System.Collections.Generic.List<string>();
        var TDs = new System.Collections.Generic.List<string>();
        var THs = new System.Collections.Generic.List<string>();
        var RTs = new System.Collections.Generic.List<string>();

        // Hunter changes the axis labels, drops the C and h rows and selects the Hunter fields of
        // the results.
        bool hunter = false;
        string deformulationType;
        // Builds the headline label; weights are formatted with the current culture, so CMC with
        // K1 2 and K2 1 gives "CMC(2:1)".
        switch (deltaType)
        {
            case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC:
                deformulationType = "CMC" + "(" + K1.ToString() + ":" + K2.ToString() + ")";
                break;
            case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.Hunter:
                deformulationType = "Hunter";
                hunter = true;
                break;
            case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000:
                deformulationType = "E00" + "(" + K1.ToString() + ":" + K2.ToString() + ":" + K3.ToString() + ")";
                break;
            case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E94:
                deformulationType = "E94" + "(" + K1.ToString() + ":" + K2.ToString() + ":" + K3.ToString() + ")";
                break;
            case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.FMC2:
                deformulationType = "FMC2";
                break;
            case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CIELab:
                deformulationType = "L*a*b*";
                break;
            // Any delta type not listed above falls back to the generic ΔE* label.
            default:
                deformulationType = "ΔE*";
                break;
        }

        // Each row label names the coordinate and its delta, as both live in the same row under
        // value and delta columns.
        var aString = hunter ? "a Hunter / Δa" : "a* / Δa*";
        var bString = hunter ? "b Hunter / Δb" : "b* / Δb*";
        // The L label follows the delta shown in the delta columns: Hunter, the CMC or E2000
        // special lightness delta when requested, or the plain ΔL*.
        string LString;
        if (hunter)
        {
            LString = "L Hunter / ΔL";
        }
        else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC)
        {
            LString = "L* / ΔL CMC";
        }
        else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000)
        {
            LString = "L* / " + Selratia.Localization.Abstractions.LiteralsResx.Delta_DeltaLprimeE00;
        }
        else
        {
            LString = "L* / ΔL*";
        }

        // Rows are appended in a fixed order: headline, enabled index rows, L, a, b, C and h
        // unless Hunter, contrast and opacity if shown, one thickness row, relative thickness. The
        // row indexes computed further down must follow this order exactly.
        Selratia.Biz.Datasets.ColorimetricDataDS.ColorimetricDataDataTable dt = this.colorimetricData.ColorimetricData;
        // Headline row: delta type with the main illuminant and observer, e.g.
        // "CMC(2:1)(D65/10°)"; the five value cells start empty and are filled per column later.
        dt.AddColorimetricDataRow(deformulationType + "(" + illuminant + "/" + observer.ToString() + "°)", "", "", "", "", "");
        // Index rows are labelled CI for colour inconstancy or MI for metamerism, each with the
        // illuminant and observer of its Light row; a row exists only when its flag is set.
        if (showColorInconstancy)
        {
            if (showMetamerism1)
            {
                dt.AddColorimetricDataRow("CI" + "(" + illuminantCI_1 + "/" + observerCI_1.ToString() + "°)", "", "", "", "", "");
            }

            if (showMetamerism2)
            {
                dt.AddColorimetricDataRow("CI" + "(" + illuminantCI_2 + "/" + observerCI_2.ToString() + "°)", "", "", "", "", "");
            }

            if (showMetamerism3)
            {
                dt.AddColorimetricDataRow("CI" + "(" + illuminantCI_3 + "/" + observerCI_3.ToString() + "°)", "", "", "", "", "");
            }
        }
        else
        {
            if (showMetamerism1)
            {
                dt.AddColorimetricDataRow("MI" + "(" + illuminantCI_1 + "/" + observerCI_1.ToString() + "°)", "", "", "", "", "");
            }

            if (showMetamerism2)
            {
                dt.AddColorimetricDataRow("MI" + "(" + illuminantCI_2 + "/" + observerCI_2.ToString() + "°)", "", "", "", "", "");
            }

            if (showMetamerism3)
            {
                dt.AddColorimetricDataRow("MI" + "(" + illuminantCI_3 + "/" + observerCI_3.ToString() + "°)", "", "", "", "", "");
            }
        }
        dt.AddColorimetricDataRow(LString, "", "", "", "", "");
        dt.AddColorimetricDataRow(aString, "", "", "", "", "");
        dt.AddColorimetricDataRow(bString, "", "", "", "", "");
        // Hunter has no chroma and hue rows; the other types label them to match the delta chosen
        // for the L row.
        if (!hunter)
        {
            if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC)
            {
                dt.AddColorimetricDataRow("C* / ΔC CMC", "", "", "", "", "");
                dt.AddColorimetricDataRow("h° / ΔH CMC", "", "", "", "", "");
            }
            else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000)
            {
                dt.AddColorimetricDataRow("C* / " + Selratia.Localization.Abstractions.LiteralsResx.Delta_DeltaCprimeE00, "", "", "", "", "");
                dt.AddColorimetricDataRow("h° / " + Selratia.Localization.Abstractions.LiteralsResx.Delta_DeltaHprimeE00, "", "", "", "", "");
            }
            else
            {
                dt.AddColorimetricDataRow("C* / ΔC*", "", "", "", "", "");
                dt.AddColorimetricDataRow("h° / ΔH*", "", "", "", "", "");
            }
        }
        // Contrast and opacity rows are added only when the backing has more than one spectrum, in
        // step with ConRow and OpRow below.
        if (showContrast)
        {
            dt.AddColorimetricDataRow(Selratia.Localization.Abstractions.LiteralsResx.CONTRAST, "", "", "", "", "");
            dt.AddColorimetricDataRow(Selratia.Localization.Abstractions.LiteralsResx.Opacity, "", "", "", "", "");
        }
        // Thickness values are shown in the colorant set's unit; FromEnumOrDefault also supplies
        // the short unit name for the thickness row label.
        var unit = Selratia.BusinessObject.ColorantSetBO.GetThicknessUnit((Selratia.Biz.Datasets.ColorantSetDS)this.colorantSetBo!);
        var thicknessUnit = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.FromEnumOrDefault(unit);
        // Read on every update from formulation parameter row 0, whichever thickness row variant
        // is then used.
        var thicknessDefinition
            = this.formulationParameters!.FormulationParameter[0].GetThicknessDefinition();
        // Exactly one thickness row: either the named thickness definition with its own unit or
        // the plain thickness in the colorant set unit.
        if (this.showThicknessDefinition)
        {
            dt.AddColorimetricDataRow(
                Selratia.Localization.Abstractions.LiteralsResx.ThicknessDefinition + " '" + thicknessDefinition.Name + "' ["
                + Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.FromEnumOrDefault(thicknessDefinition.UnitEnum).DisplayNameShort + "]",
                    "", "", "", "", "");
        }
        else
        {
            dt.AddColorimetricDataRow(
                Selratia.Localization.Abstractions.LiteralsResx.THICKNESS + " [" + thicknessUnit.DisplayNameShort + "]", 
                "", "", "", "", "");
        }
        // The relative thickness row is always added and is always the last row of the table.
        dt.AddColorimetricDataRow(Selratia.Localization.Abstractions.LiteralsResx.RELATIVE_THICKNESS + " [" + "%" + "]", "", "", "", "", "");

        // Print labels mirror the table labels; Cons and Ops get their labels even without
        // contrast, but only join the output when showContrast holds.
        backs.Add(deformulationType + "(" + illuminant + "/" + observer.ToString() + "°)");
        if (showColorInconstancy)
        {
            if (showMetamerism1)
            {
                M1s.Add("CI" + "(" + illuminantCI_1 + "/" + observerCI_1.ToString() + "°)");
            }

            if (showMetamerism2)
            {
                M2s.Add("CI" + "(" + illuminantCI_2 + "/" + observerCI_2.ToString() + "°)");
            }

            if (showMetamerism3)
            {
                M3s.Add("CI" + "(" + illuminantCI_3 + "/" + observerCI_3.ToString() + "°)");
            }
        }
        else
        {
            if (showMetamerism1)
            {
                M1s.Add("MI" + "(" + illuminantCI_1 + "/" + observerCI_1.ToString() + "°)");
            }

            if (showMetamerism2)
            {
                M2s.Add("MI" + "(" + illuminantCI_2 + "/" + observerCI_2.ToString() + "°)");
            }

            if (showMetamerism3)
            {
                M3s.Add("MI" + "(" + illuminantCI_3 + "/" + observerCI_3.ToString() + "°)");
            }
        }
        Ls.Add(LString);
        As.Add(aString);
        Bs.Add(bString);
        if (!hunter)
        {
            if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC)
            {
                CCs.Add("C* / ΔC CMC");
                HCs.Add("h° / ΔH CMC");
            }
            else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000)
            {
                CCs.Add("C* / " + Selratia.Localization.Abstractions.LiteralsResx.Delta_DeltaCprimeE00);
                HCs.Add("h° / " + Selratia.Localization.Abstractions.LiteralsResx.Delta_DeltaHprimeE00);
            }
            else
            {
                CCs.Add("C* / ΔC*");
                HCs.Add("h° / ΔH*");
            }
        }
        Cons.Add(Selratia.Localization.Abstractions.LiteralsResx.CONTRAST);
        Ops.Add(Selratia.Localization.Abstractions.LiteralsResx.Opacity);
        if (this.showThicknessDefinition)
        {
            THs.Add(
                Selratia.Localization.Abstractions.LiteralsResx.ThicknessDefinition + " '" + thicknessDefinition.Name + "' ["
                + Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.FromEnumOrDefault(thicknessDefinition.UnitEnum).DisplayNameShort + "]");
        }
        else
        {
            TDs.Add(
                Selratia.Localization.Abstractions.LiteralsResx.THICKNESS + " [" + thicknessUnit.DisplayNameShort + "]");
        }
        // Unlike the table row label, the print label carries no "[%]" suffix.
        RTs.Add(Selratia.Localization.Abstractions.LiteralsResx.RELATIVE_THICKNESS);

        // Row indexes replay the append order above. Example with no index rows, not Hunter,
        // contrast shown and plain thickness: headline 0, L 1, a 2, b 3, C 4, h 5, contrast 6,
        // opacity 7, thickness 8, relative 9. Indexes left at 0 are only read under the same flag
        // that would have set them.
        int row = 0;
        int bckRow = row++;

        int M1Row = 0;
        if (showMetamerism1)
        {
            M1Row = row++;
        }

        int M2Row = 0;
        if (showMetamerism2)
        {
            M2Row = row++;
        }

        int M3Row = 0;
        if (showMetamerism3)
        {
            M3Row = row++;
        }

        int LRow = row++;
        int aRow = row++;
        int bRow = row++;
        int CCRow = 0, HCRow = 0;
        if (!hunter)
        {
            CCRow = row++;
            HCRow = row++;
        }
        int ConRow = 0, OpRow = 0;
        if (showContrast)
        {
            ConRow = row++;
            OpRow = row++;
        }

        int THRow = 0, TRow = 0;
        if (this.showThicknessDefinition)
        {
            THRow = row++;
        }
        else
        {
            TRow = row++;
        }

        // Relative thickness takes the next free index, the table's last row.
        int TSRow = row;

        // Target column block: fills the Target cells of the table and appends the target values
        // to each print list.
        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PHYSICAL_SAMPLE || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE
            || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_TARGET_ONLY || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PREDICTED)
        {
            // Only the first coordinate row is shown.
            var targetResults = targetColors!.ColorCoordinate[0];
            // The headline and index rows have no per-sample value, so the value columns show "-"
            // there.
            dt[bckRow].Target = "-";
            if (showMetamerism1)
            {
                dt[M1Row].Target = "-";
            }

            if (showMetamerism2)
            {
                dt[M2Row].Target = "-";
            }
            
            if (showMetamerism3)
            {
                dt[M3Row].Target = "-";
            }

            // CIELab L, a, b, chroma and hue normally; Hunter L, a and b when the Hunter delta
            // type is chosen.
            if (!hunter)
            {
                dt[LRow].Target = targetResults.L.ToString(digits);
                dt[aRow].Target = targetResults.a.ToString(digits);
                dt[bRow].Target = targetResults.b.ToString(digits);
                dt[CCRow].Target = targetResults.C.ToString(digits);
                dt[HCRow].Target = targetResults.h.ToString(digits);
            }
            else
            {
                dt[LRow].Target = targetResults.L_hunter.ToString(digits);
                dt[aRow].Target = targetResults.a_hunter.ToString(digits);
                dt[bRow].Target = targetResults.b_hunter.ToString(digits);
            }
            if (showContrast)
            {
                // NaN prints as "-"; opacity is NaN whenever the target lacks usable over-black
                // data.
                dt[ConRow].Target = double.IsNaN(targetContrast) ? "-" : targetContrast.ToString(digits);
                dt[OpRow].Target = double.IsNaN(targetOpacity) ? "-" : targetOpacity.ToString(digits);
            }
            double thickness_target;
            double relativeThickness_target;
            // With a thickness definition, the thickness comes from the definition and the first
            // colorant set row and is printed in the current culture; otherwise the stored
            // thickness is converted from millimetres into the colorant set unit.
            if (this.showThicknessDefinition)
            {
                thickness_target = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(
                    thicknessDefinition.GetThicknessInMmByColorantSet(((Selratia.Biz.Datasets.ColorantSetDS)this.colorantSetBo).ColorantSet[0]), unit);
                dt[THRow].Target = thickness_target.ToString(System.Globalization.CultureInfo.CurrentCulture);
                relativeThickness_target = thicknessDefinition.RelativeThicknessInPercent;
            }
            else
            {
                thickness_target = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(targetThickness, unit);
                dt[TRow].Target = thickness_target.ToString(digitsThickness);
                // The relative value is computed from the stored thickness, not from the converted
                // one.
                relativeThickness_target = this.GetRelativeThicknessInPercentFrom(targetThickness);
            }
            dt[TSRow].Target = relativeThickness_target.ToString(digitsThickness);
            // Print lists receive the same target cells as the table, in the same row order.
            backs.Add("-");

            if (showMetamerism1)
            {
                M1s.Add("-");
            }

            if (showMetamerism2)
            {
                M2s.Add("-");
            }

            if (showMetamerism3)
            {
                M3s.Add("-");
            }

            if (!hunter)
            {
                Ls.Add(targetResults.L.ToString(digits));
                As.Add(targetResults.a.ToString(digits));
                Bs.Add(targetResults.b.ToString(digits));
                CCs.Add(targetResults.C.ToString(digits));
                HCs.Add(targetResults.h.ToString(digits));
            }
            else
            {
                Ls.Add(targetResults.L_hunter.ToString(digits));
                As.Add(targetResults.a_hunter.ToString(digits));
                Bs.Add(targetResults.b_hunter.ToString(digits));
            }
            if (showContrast)
            {
                Cons.Add(double.IsNaN(targetContrast) ? "-" : targetContrast.ToString(digits));
                Ops.Add(double.IsNaN(targetOpacity) ? "-" : targetOpacity.ToString(digits));
            }
            if (this.showThicknessDefinition)
            {
                THs.Add(thickness_target.ToString(digitsThickness));
            }
            else
            {
                TDs.Add(thickness_target.ToString(digitsThickness));
            }
            RTs.Add(relativeThickness_target.ToString(digitsThickness));
        }
        // Physical sample block: fills the PhysicalSample and DeltaPhysicalSample cells and
        // appends a value and a delta cell to each print list.
        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PHYSICAL_SAMPLE || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE)
        {
            var physicalSampleResults = physicalSampleColors!.ColorCoordinate[0];
            if (showMetamerism1)
            {
                dt[M1Row].PhysicalSample = "-";
            }

            if (showMetamerism2)
            {
                dt[M2Row].PhysicalSample = "-";
            }

            if (showMetamerism3)
            {
                dt[M3Row].PhysicalSample = "-";
            }

            if (!hunter)
            {
                dt[LRow].PhysicalSample = physicalSampleResults.L.ToString(digits);
                dt[aRow].PhysicalSample = physicalSampleResults.a.ToString(digits);
                dt[bRow].PhysicalSample = physicalSampleResults.b.ToString(digits);
                dt[CCRow].PhysicalSample = physicalSampleResults.C.ToString(digits);
                dt[HCRow].PhysicalSample = physicalSampleResults.h.ToString(digits);
            }
            else
            {
                dt[LRow].PhysicalSample = physicalSampleResults.L_hunter.ToString(digits);
                dt[aRow].PhysicalSample = physicalSampleResults.a_hunter.ToString(digits);
                dt[bRow].PhysicalSample = physicalSampleResults.b_hunter.ToString(digits);
            }
            if (showContrast)
            {
                dt[ConRow].PhysicalSample = double.IsNaN(targetPhysicalSampleContrast) ? "-" : targetPhysicalSampleContrast.ToString(digits);
                dt[OpRow].PhysicalSample = double.IsNaN(targetPhysicalSampleOpacity) ? "-" : targetPhysicalSampleOpacity.ToString(digits);
            }
            double thickness_physicalSample;
            double relativeThickness_physicalSample;
            if (this.showThicknessDefinition)
            {
                thickness_physicalSample = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(
                    thicknessDefinition.GetThicknessInMmByColorantSet(((Selratia.Biz.Datasets.ColorantSetDS)this.colorantSetBo).ColorantSet[0]), unit);
                // In the definition case the thickness comes from the definition rather than the
                // sample, so all samples show the same value.
                dt[THRow].PhysicalSample = thickness_physicalSample.ToString(System.Globalization.CultureInfo.CurrentCulture);
                relativeThickness_physicalSample = thicknessDefinition.RelativeThicknessInPercent;
            }
            else
            {
                thickness_physicalSample = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(physicalSampleThickness, unit);
                dt[TRow].PhysicalSample = thickness_physicalSample.ToString(digitsThickness);
                relativeThickness_physicalSample = this.GetRelativeThicknessInPercentFrom(physicalSampleThickness);
            }
            dt[TSRow].PhysicalSample = relativeThickness_physicalSample.ToString(digitsThickness);

            backs.Add("-");

            if (showMetamerism1)
            {
                M1s.Add("-");
            }

            if (showMetamerism2)
            {
                M2s.Add("-");
            }

            if (showMetamerism3)
            {
                M3s.Add("-");
            }

            if (!hunter)
            {
                Ls.Add(physicalSampleResults.L.ToString(digits));
                As.Add(physicalSampleResults.a.ToString(digits));
                Bs.Add(physicalSampleResults.b.ToString(digits));
                CCs.Add(physicalSampleResults.C.ToString(digits));
                HCs.Add(physicalSampleResults.h.ToString(digits));
            }
            else
            {
                Ls.Add(physicalSampleResults.L_hunter.ToString(digits));
                As.Add(physicalSampleResults.a_hunter.ToString(digits));
                Bs.Add(physicalSampleResults.b_hunter.ToString(digits));
            }
            if (showContrast)
            {
                Cons.Add(double.IsNaN(targetPhysicalSampleContrast) ? "-" : targetPhysicalSampleContrast.ToString(digits));
                Ops.Add(double.IsNaN(targetPhysicalSampleOpacity) ? "-" : targetPhysicalSampleOpacity.ToString(digits));
            }
            if (this.showThicknessDefinition)
            {
                THs.Add(thickness_physicalSample.ToString(System.Globalization.CultureInfo.CurrentCulture));
            }
            else
            {
                TDs.Add(thickness_physicalSample.ToString(digitsThickness));
            }
            RTs.Add(relativeThickness_physicalSample.ToString(digitsThickness));

            // Row 0 of the colour difference result carries the main difference between target and
            // physical sample.
            var ColDiff = colorDiferencPhysicalSample!.ColorDifference[0];
            double  DE_physicalSample;
            // Picks the total difference matching the delta type; CIELab and any unlisted type
            // fall to dE.
            switch (deltaType)
            {
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC:
                    DE_physicalSample = ColDiff.CMC;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.Hunter:
                    DE_physicalSample = ColDiff.dE_Hunter;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000:
                    DE_physicalSample = ColDiff.E00;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E94:
                    DE_physicalSample = ColDiff.E94;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.FMC2:
                    DE_physicalSample = ColDiff.FMC2;
                    break;
                default:
                    DE_physicalSample = ColDiff.dE;
                    break;
            }

            dt[bckRow].DeltaPhysicalSample = DE_physicalSample.ToString(digits);
            // Index rows read ColorDifference rows 1 to 3 in flag order: colour inconstancy
            // indexes when the target origin is artificial, metamerism indexes otherwise.
            if (showColorInconstancy) 
            {
                if (showMetamerism1)
                {
                    dt[M1Row].DeltaPhysicalSample = colorDiferencPhysicalSample.ColorDifference[1].ColorInconstancyIndex.ToString(digits);
                }

                if (showMetamerism2)
                {
                    dt[M2Row].DeltaPhysicalSample = colorDiferencPhysicalSample.ColorDifference[2].ColorInconstancyIndex.ToString(digits);
                }

                if (showMetamerism3) {
                    dt[M3Row].DeltaPhysicalSample = colorDiferencPhysicalSample.ColorDifference[3].ColorInconstancyIndex.ToString(digits);
                }
            }
            else
            {
                if (showMetamerism1)
                {
                    dt[M1Row].DeltaPhysicalSample = colorDiferencPhysicalSample.ColorDifference[1].IndexOfMetamerism.ToString(digits);
                }

                if (showMetamerism2)
                {
                    dt[M2Row].DeltaPhysicalSample = colorDiferencPhysicalSample.ColorDifference[2].IndexOfMetamerism.ToString(digits);
                }

                if (showMetamerism3)
                {
                    dt[M3Row].DeltaPhysicalSample = colorDiferencPhysicalSample.ColorDifference[3].IndexOfMetamerism.ToString(digits);
                }
            }

            // The L, C and h deltas follow the same special CMC or E2000 choice as their row
            // labels; a and b deltas are plain in every non-Hunter case.
            if (!hunter)
            {
                if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC)
                {
                    dt[LRow].DeltaPhysicalSample = ColDiff.DeltaLCmc.ToString(digits);
                    dt[CCRow].DeltaPhysicalSample = ColDiff.DeltaCCmc.ToString(digits);
                    dt[HCRow].DeltaPhysicalSample = ColDiff.DeltaHCmc.ToString(digits);
                }
                else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000)
                {
                    dt[LRow].DeltaPhysicalSample = ColDiff.DeltaLprimeE00.ToString(digits);
                    dt[CCRow].DeltaPhysicalSample = ColDiff.DeltaCprimeE00.ToString(digits);
                    dt[HCRow].DeltaPhysicalSample = ColDiff.DeltaHprimeE00.ToString(digits);
                }
                else
                {
                    dt[LRow].DeltaPhysicalSample = ColDiff.dL.ToString(digits);
                    dt[CCRow].DeltaPhysicalSample = ColDiff.dC.ToString(digits);
                    dt[HCRow].DeltaPhysicalSample = ColDiff.dH.ToString(digits);
                }

                dt[aRow].DeltaPhysicalSample = ColDiff.da.ToString(digits);
                dt[bRow].DeltaPhysicalSample = ColDiff.db.ToString(digits);
            }
            else
            {
                dt[LRow].DeltaPhysicalSample = ColDiff.dL_Hunter.ToString(digits);
                dt[aRow].DeltaPhysicalSample = ColDiff.da_Hunter.ToString(digits);
                dt[bRow].DeltaPhysicalSample = ColDiff.db_Hunter.ToString(digits);
            }

            // Contrast and opacity deltas come from the sample-minus-target values computed
            // earlier; NaN prints as "-".
            if (showContrast)
            {
                dt[ConRow].DeltaPhysicalSample = double.IsNaN(deltaPhysicalSampleContrast) ? "-" : deltaPhysicalSampleContrast.ToString(digits);
                dt[OpRow].DeltaPhysicalSample = double.IsNaN(deltaPhysicalSampleOpacity) ? "-" : deltaPhysicalSampleOpacity.ToString(digits);
            }
            // Thickness rows have no delta and stay blank in the delta columns.
            if (this.showThicknessDefinition)
            {
                dt[THRow].DeltaPhysicalSample = "";
            }
            else
            {
                dt[TRow].DeltaPhysicalSample = "";
            }
            dt[TSRow].DeltaPhysicalSample = "";

            // Print lists receive the delta cells after the sample's value cells, matching the
            // caption order sample then sample delta.
            backs.Add(DE_physicalSample.ToString(digits));
            if (showColorInconstancy) {
                if (showMetamerism1) {
                    M1s.Add(colorDiferencPhysicalSample.ColorDifference[1].ColorInconstancyIndex.ToString(digits));
                }

                if (showMetamerism2) {
                    M2s.Add(colorDiferencPhysicalSample.ColorDifference[2].ColorInconstancyIndex.ToString(digits));
                }

                if (showMetamerism3) {
                    M3s.Add(colorDiferencPhysicalSample.ColorDifference[3].ColorInconstancyIndex.ToString(digits));
                }
            } else
            {
                if (showMetamerism1)
                {
                    M1s.Add(colorDiferencPhysicalSample.ColorDifference[1].IndexOfMetamerism.ToString(digits));
                }

                if (showMetamerism2)
                {
                    M2s.Add(colorDiferencPhysicalSample.ColorDifference[2].IndexOfMetamerism.ToString(digits));
                }

                if (showMetamerism3)
                {
                    M3s.Add(colorDiferencPhysicalSample.ColorDifference[3].IndexOfMetamerism.ToString(digits));
                }
            }

            if (!hunter)
            {
                if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC)
                {
                    Ls.Add(ColDiff.DeltaLCmc.ToString(digits));
                    CCs.Add(ColDiff.DeltaCCmc.ToString(digits));
                    HCs.Add(ColDiff.DeltaHCmc.ToString(digits));
                }
                else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000)
                {
                    Ls.Add(ColDiff.DeltaLprimeE00.ToString(digits));
                    CCs.Add(ColDiff.DeltaCprimeE00.ToString(digits));
                    HCs.Add(ColDiff.DeltaHprimeE00.ToString(digits));
                }
                else
                {
                    Ls.Add(ColDiff.dL.ToString(digits));
                    CCs.Add(ColDiff.dC.ToString(digits));
                    HCs.Add(ColDiff.dH.ToString(digits));
                }

                As.Add(ColDiff.da.ToString(digits));
                Bs.Add(ColDiff.db.ToString(digits));
            }
            else
            {
                Ls.Add(ColDiff.dL_Hunter.ToString(digits));
                As.Add(ColDiff.da_Hunter.ToString(digits));
                Bs.Add(ColDiff.db_Hunter.ToString(digits));
            }
            if (showContrast)
            {
                Cons.Add(double.IsNaN(deltaPhysicalSampleContrast) ? "-" : deltaPhysicalSampleContrast.ToString(digits));
                Ops.Add(double.IsNaN(deltaPhysicalSampleOpacity) ? "-" : deltaPhysicalSampleOpacity.ToString(digits));
            }
            if (this.showThicknessDefinition)
            {
                THs.Add("");
            }
            else
            {
                TDs.Add("");
            }
            RTs.Add("");
        }

        // Predicted recipe block: same steps as the physical sample block, writing the Predicted
        // and DeltaPredicted cells and using the target-versus-recipe colour difference.
        if (dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_PREDICTED 
            || dataCase == ColorimetricDataControl.COLORIMETRIC_DATA_CASE.HAS_ALL_THREE) 
        {
            var predictedResults = predictedColors!.ColorCoordinate[0];
            dt[bckRow].Predicted = "-";
            if (showMetamerism1)
            {
                dt[M1Row].Predicted = "-";
            }

            if (showMetamerism2)
            {
                dt[M2Row].Predicted = "-";
            }
            
            if (showMetamerism3)
            {
                dt[M3Row].Predicted = "-";
            }

            if (!hunter)
            {
                dt[LRow].Predicted = predictedResults.L.ToString(digits);
                dt[aRow].Predicted = predictedResults.a.ToString(digits);
                dt[bRow].Predicted = predictedResults.b.ToString(digits);
                dt[CCRow].Predicted = predictedResults.C.ToString(digits);
                dt[HCRow].Predicted = predictedResults.h.ToString(digits);
            }
            else
            {
                dt[LRow].Predicted = predictedResults.L_hunter.ToString(digits);
                dt[aRow].Predicted = predictedResults.a_hunter.ToString(digits);
                dt[bRow].Predicted = predictedResults.b_hunter.ToString(digits);
            }
            if (showContrast)
            {
                dt[ConRow].Predicted = double.IsNaN(targetRecipeContrast) ? "-" : targetRecipeContrast.ToString(digits);
                dt[OpRow].Predicted = double.IsNaN(targetRecipeOpacity) ? "-" : targetRecipeOpacity.ToString(digits);
            }
            double thickness_predicted;
            double relativeThickness_predicted;
            if (this.showThicknessDefinition)
            {
                thickness_predicted = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(
                    thicknessDefinition.GetThicknessInMmByColorantSet(((Selratia.Biz.Datasets.ColorantSetDS)this.colorantSetBo).ColorantSet[0]), unit);
                // In the definition case the value is formatted with the current culture instead
                // of the thickness digit format.
                dt[THRow].Predicted = thickness_predicted.ToString(System.Globalization.CultureInfo.CurrentCulture);
                relativeThickness_predicted = thicknessDefinition.RelativeThicknessInPercent;
            }
            else
            {
                thickness_predicted = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(predictedThickness, unit);
                dt[TRow].Predicted = thickness_predicted.ToString(digitsThickness);
                relativeThickness_predicted = this.GetRelativeThicknessInPercentFrom(predictedThickness);
            }
            dt[TSRow].Predicted = relativeThickness_predicted.ToString(digitsThickness);
            backs.Add("-");

            if (showMetamerism1)
            {
                M1s.Add("-");
            }

            if (showMetamerism2)
            {
                M2s.Add("-");
            }

            if (showMetamerism3)
            {
                M3s.Add("-");
            }

            if (!hunter)
            {
                Ls.Add(predictedResults.L.ToString(digits));
                As.Add(predictedResults.a.ToString(digits));
                Bs.Add(predictedResults.b.ToString(digits));
                CCs.Add(predictedResults.C.ToString(digits));
                HCs.Add(predictedResults.h.ToString(digits));
            }
            else
            {
                Ls.Add(predictedResults.L_hunter.ToString(digits));
                As.Add(predictedResults.a_hunter.ToString(digits));
                Bs.Add(predictedResults.b_hunter.ToString(digits));
            }

            if (showContrast)
            {
                Cons.Add(double.IsNaN(targetRecipeContrast) ? "-" : targetRecipeContrast.ToString(digits));
                Ops.Add(double.IsNaN(targetRecipeOpacity) ? "-" : targetRecipeOpacity.ToString(digits));
            }
            if (this.showThicknessDefinition)
            {
                THs.Add(thickness_predicted.ToString(System.Globalization.CultureInfo.CurrentCulture));
            }
            else
            {
                TDs.Add(thickness_predicted.ToString(digitsThickness));
            }
            RTs.Add(relativeThickness_predicted.ToString(digitsThickness));

            // Row 0 of the target-versus-recipe result carries the main difference shown in the
            // headline row.
            var ColDiff = colorDifference!.ColorDifference[0];
            double DE_predicted;
            // Same delta-type mapping as for the physical sample, so both delta columns always
            // show the same kind of difference.
            switch (deltaType)
            {
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC:
                    DE_predicted = ColDiff.CMC;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.Hunter:
                    DE_predicted = ColDiff.dE_Hunter;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000:
                    DE_predicted = ColDiff.E00;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E94:
                    DE_predicted = ColDiff.E94;
                    break;
                case Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.FMC2:
                    DE_predicted = ColDiff.FMC2;
                    break;
                default:
                    DE_predicted = ColDiff.dE;
                    break;
            }

            dt[bckRow].DeltaPredicted = DE_predicted.ToString(digits);
            // Index rows read rows 1 to 3 of the recipe's colour difference result under the same
            // CI or MI choice.
            if (showColorInconstancy)
            {
                if (showMetamerism1)
                {
                    dt[M1Row].DeltaPredicted = colorDifference.ColorDifference[1].ColorInconstancyIndex.ToString(digits);
                }

                if (showMetamerism2)
                {
                    dt[M2Row].DeltaPredicted = colorDifference.ColorDifference[2].ColorInconstancyIndex.ToString(digits);
                }

                if (showMetamerism3) {
                    dt[M3Row].DeltaPredicted = colorDifference.ColorDifference[3].ColorInconstancyIndex.ToString(digits);
                }
            }
            else
            {
                if (showMetamerism1)
                {
                    dt[M1Row].DeltaPredicted = colorDifference.ColorDifference[1].IndexOfMetamerism.ToString(digits);
                }

                if (showMetamerism2)
                {
                    dt[M2Row].DeltaPredicted = colorDifference.ColorDifference[2].IndexOfMetamerism.ToString(digits);
                }

                if (showMetamerism3)
                {
                    dt[M3Row].DeltaPredicted = colorDifference.ColorDifference[3].IndexOfMetamerism.ToString(digits);
                }
            }

            // Special CMC or E2000 lightness, chroma and hue deltas when requested, plain deltas
            // otherwise, Hunter deltas for Hunter.
            if (!hunter)
            {
                if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC)
                {
                    dt[LRow].DeltaPredicted = ColDiff.DeltaLCmc.ToString(digits);
                    dt[CCRow].DeltaPredicted = ColDiff.DeltaCCmc.ToString(digits);
                    dt[HCRow].DeltaPredicted = ColDiff.DeltaHCmc.ToString(digits);
                }
                else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000)
                {
                    dt[LRow].DeltaPredicted = ColDiff.DeltaLprimeE00.ToString(digits);
                    dt[CCRow].DeltaPredicted = ColDiff.DeltaCprimeE00.ToString(digits);
                    dt[HCRow].DeltaPredicted = ColDiff.DeltaHprimeE00.ToString(digits);
                }
                else
                {
                    dt[LRow].DeltaPredicted = ColDiff.dL.ToString(digits);
                    dt[CCRow].DeltaPredicted = ColDiff.dC.ToString(digits);
                    dt[HCRow].DeltaPredicted = ColDiff.dH.ToString(digits);
                }

                dt[aRow].DeltaPredicted = ColDiff.da.ToString(digits);
                dt[bRow].DeltaPredicted = ColDiff.db.ToString(digits);
            }
            else
            {
                dt[LRow].DeltaPredicted = ColDiff.dL_Hunter.ToString(digits);
                dt[aRow].DeltaPredicted = ColDiff.da_Hunter.ToString(digits);
                dt[bRow].DeltaPredicted = ColDiff.db_Hunter.ToString(digits);
            }

            // Contrast and opacity deltas for the recipe; a NaN opacity on either side prints as
            // "-".
            if (showContrast)
            {
                dt[ConRow].DeltaPredicted = double.IsNaN(deltaPredictedContrast) ? "-" : deltaPredictedContrast.ToString(digits);
                dt[OpRow].DeltaPredicted = double.IsNaN(deltaPredictedOpacity) ? "-" : deltaPredictedOpacity.ToString(digits);
            }
            if (this.showThicknessDefinition)
            {
                dt[THRow].DeltaPredicted = "";
            }
            else
            {
                dt[TRow].DeltaPredicted = "";
            }
            dt[TSRow].DeltaPredicted = "";

            backs.Add(DE_predicted.ToString(digits));
            if (showColorInconstancy)
            {
                if (showMetamerism1)
                {
                    M1s.Add(colorDifference.ColorDifference[1].ColorInconstancyIndex.ToString(digits));
                }

                if (showMetamerism2)
                {
                    M2s.Add(colorDifference.ColorDifference[2].ColorInconstancyIndex.ToString(digits));
                }

                if (showMetamerism3) {
                    M3s.Add(colorDifference.ColorDifference[3].ColorInconstancyIndex.ToString(digits));
                }
            } 
            else
            {
                if (showMetamerism1)
                {
                    M1s.Add(colorDifference.ColorDifference[1].IndexOfMetamerism.ToString(digits));
                }

                if (showMetamerism2)
                {
                    M2s.Add(colorDifference.ColorDifference[2].IndexOfMetamerism.ToString(digits));
                }

                if (showMetamerism3)
                {
                    M3s.Add(colorDifference.ColorDifference[3].IndexOfMetamerism.ToString(digits));
                }
            }

            if (!hunter)
            {
                if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC)
                {
                    Ls.Add(ColDiff.DeltaLCmc.ToString(digits));
                    CCs.Add(ColDiff.DeltaCCmc.ToString(digits));
                    HCs.Add(ColDiff.DeltaHCmc.ToString(digits));
                }
                else if (showSpecialLCHValues && deltaType == Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000)
                {
                    Ls.Add(ColDiff.DeltaLprimeE00.ToString(digits));
                    CCs.Add(ColDiff.DeltaCprimeE00.ToString(digits));
                    HCs.Add(ColDiff.DeltaHprimeE00.ToString(digits));
                }
                else
                {
                    Ls.Add(ColDiff.dL.ToString(digits));
                    CCs.Add(ColDiff.dC.ToString(digits));
                    HCs.Add(ColDiff.dH.ToString(digits));
                }

                As.Add(ColDiff.da.ToString(digits));
                Bs.Add(ColDiff.db.ToString(digits));
            }
            else
            {
                Ls.Add(ColDiff.dL_Hunter.ToString(digits));
                As.Add(ColDiff.da_Hunter.ToString(digits));
                Bs.Add(ColDiff.db_Hunter.ToString(digits));
            }

            if (showContrast)
            {
                Cons.Add(double.IsNaN(deltaPredictedContrast) ? "-" : deltaPredictedContrast.ToString(digits));
                Ops.Add(double.IsNaN(deltaPredictedOpacity) ? "-" : deltaPredictedOpacity.ToString(digits));
            }
            if (this.showThicknessDefinition)
            {
                THs.Add("");
            }
            else
            {
                TDs.Add("");
            }
        }

        // RTs gets one trailing empty cell here whatever the data case.
        RTs.Add("");

        // Print rows are assembled in the same order as the table rows, with index, chroma, hue
        // and contrast lists joining only under the same flags as their table rows.
        colorimetricDataValues.Add(backs);
        if (showMetamerism1)
        {
            colorimetricDataValues.Add(M1s);
        }

        if (showMetamerism2)
        {
            colorimetricDataValues.Add(M2s);
        }

        if (showMetamerism3)
        {
            colorimetricDataValues.Add(M3s);
        }

        colorimetricDataValues.Add(Ls);
        colorimetricDataValues.Add(As);
        colorimetricDataValues.Add(Bs);
        if (!hunter)
        {
            colorimetricDataValues.Add(CCs);
            colorimetricDataValues.Add(HCs);
        }
        if (showContrast)
        {
            colorimetricDataValues.Add(Cons);
            colorimetricDataValues.Add(Ops);
        }
        // Only the thickness list matching the table's thickness row variant is included.
        if (this.showThicknessDefinition)
        {
            colorimetricDataValues.Add(THs);
        }
        else
        {
            colorimetricDataValues.Add(TDs);
        }
        colorimetricDataValues.Add(RTs);
        // Ends the update started at the top so the grid repaints once with the rebuilt table and
        // column layout.
        this.gridControlColorimetricData.EndUpdate();
    }

    /// <summary>
    /// Sets the flag that makes UpdateColorimetricData return early until EndInit.
    /// </summary>
    public void BeginInit()
    {
        this.inInit = true;
    }

    /// <summary>
    /// Clears the flag and performs the single deferred rebuild with whatever inputs were assigned
    /// in between.
    /// </summary>
    public void EndInit()
    {
        this.inInit = false;
        this.UpdateColorimetricData();
    }

    /// <summary>
    /// Hands each cell paint to a shared even/odd drawing helper.
    /// </summary>
    private void gridViewColorimetricData_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
        C5.Windows.Utils.DevExpressHelperWin.GridView_CustomDrawCellEvenOdd(sender, e);
    }

    /// <summary>
    /// Relative thickness as a percentage of the first colorant set row's default thickness, e.g.
    /// 0.05 against 0.1 gives 50. Without a colorant row the divisor is NaN and so is the result; a
    /// zero default gives infinity or NaN under floating-point division.
    /// </summary>
    private double GetRelativeThicknessInPercentFrom(double absoluteThickness)
    {
        var colorants = ((Selratia.Biz.Datasets.ColorantSetDS)this.colorantSetBo!).ColorantSet;
        var colorant = colorants != null ? System.Linq.Enumerable.FirstOrDefault<Selratia.Biz.Datasets.ColorantSetDS.ColorantSetRow>(colorants) : null;
        var notAbsoluteRelativeThicknessValue = absoluteThickness / (colorant?.GetDefaultThickness() ?? double.NaN);
        return notAbsoluteRelativeThicknessValue * 100;
    }

    /// <summary>
    /// Disposes the designer component container when disposing managed resources, then lets the
    /// base class dispose the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Data case chosen once per update from which of target, physical sample and predicted recipe
    /// have both a sample row and a spectrum row; it decides visible columns, print captions and
    /// which blocks run.
    /// </summary>
    private enum COLORIMETRIC_DATA_CASE
    {
        HAS_NONE = 1,
        HAS_TARGET_ONLY = 2,
        HAS_PREDICTED = 3,
        HAS_PHYSICAL_SAMPLE = 4,
        HAS_ALL_THREE = 5
    }

    /// <summary>
    /// Designer-built layout: one grid view with six read-only, non-sortable, non-movable columns
    /// bound to the table fields Parameter, Target, PhysicalSample, DeltaPhysicalSample, Predicted
    /// and DeltaPredicted, with texts and colours from resources and both view handlers attached.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Controls.ColorimetricDataControl));
        DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
        this.gridControlColorimetricData = new Selratia.XtraGrid.SelratiaGridControl();
        this.gridViewColorimetricData = new Selratia.XtraGrid.SelratiaGridView();
        this.colParameter = new Selratia.XtraGrid.ColibriGridColumn();
        this.colTarget = new Selratia.XtraGrid.ColibriGridColumn();
        this.colPhysicalSampleData = new Selratia.XtraGrid.ColibriGridColumn();
        this.colDeltaPhysicalSample = new Selratia.XtraGrid.ColibriGridColumn();
        this.colPredicted = new Selratia.XtraGrid.ColibriGridColumn();
        this.colDeltaPredicted = new Selratia.XtraGrid.ColibriGridColumn();
        ((System.ComponentModel.ISupportInitialize)(this.gridControlColorimetricData)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewColorimetricData)).BeginInit();
        this.SuspendLayout();
        // 
        // gridControlColorimetricData
        // 
        resources.ApplyResources(this.gridControlColorimetricData, "gridControlColorimetricData");
        gridLevelNode1.RelationName = "Level1";
        this.gridControlColorimetricData.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] { gridLevelNode1 });
        this.gridControlColorimetricData.MainView = this.gridViewColorimetricData;
        this.gridControlColorimetricData.Name = "gridControlColorimetricData";
        this.gridControlColorimetricData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewColorimetricData});
        // 
        // gridViewColorimetricData
        // 
        this.gridViewColorimetricData.AllowAnyRowHeight = true;
        this.gridViewColorimetricData.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewColorimetricData.Appearance.EvenRow.BackColor")));
        this.gridViewColorimetricData.Appearance.EvenRow.Options.UseBackColor = true;
        this.gridViewColorimetricData.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewColorimetricData.Appearance.OddRow.BackColor")));
        this.gridViewColorimetricData.Appearance.OddRow.Options.UseBackColor = true;
        this.gridViewColorimetricData.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.gridViewColorimetricData.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colParameter,
            this.colTarget,
            this.colPhysicalSampleData,
            this.colDeltaPhysicalSample,
            this.colPredicted,
            this.colDeltaPredicted});
        this.gridViewColorimetricData.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridViewColorimetricData.GridControl = this.gridControlColorimetricData;
        this.gridViewColorimetricData.Name = "gridViewColorimetricData";
        this.gridViewColorimetricData.OptionsBehavior.Editable = false;
        this.gridViewColorimetricData.OptionsCustomization.AllowColumnMoving = false;
        this.gridViewColorimetricData.OptionsCustomization.AllowFilter = false;
        this.gridViewColorimetricData.OptionsCustomization.AllowGroup = false;
        this.gridViewColorimetricData.OptionsCustomization.AllowSort = false;
        this.gridViewColorimetricData.OptionsMenu.EnableColumnMenu = false;
        this.gridViewColorimetricData.OptionsMenu.EnableFooterMenu = false;
        this.gridViewColorimetricData.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridViewColorimetricData.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridViewColorimetricData.OptionsNavigation.UseTabKey = false;
        this.gridViewColorimetricData.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridViewColorimetricData.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridViewColorimetricData.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridViewColorimetricData.OptionsSelection.UseIndicatorForSelection = false;
        this.gridViewColorimetricData.OptionsView.EnableAppearanceEvenRow = true;
        this.gridViewColorimetricData.OptionsView.EnableAppearanceOddRow = true;
        this.gridViewColorimetricData.OptionsView.ShowDetailButtons = false;
        this.gridViewColorimetricData.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridViewColorimetricData.OptionsView.ShowGroupPanel = false;
        this.gridViewColorimetricData.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
        this.gridViewColorimetricData.OptionsView.ShowIndicator = false;
        this.gridViewColorimetricData.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
        this.gridViewColorimetricData.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewColorimetricData_CustomDrawCell);
        this.gridViewColorimetricData.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridViewColorimetricData_CalcRowHeight);
        // 
        // colParameter
        // 
        this.colParameter.AppearanceHeader.Options.UseTextOptions = true;
        this.colParameter.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.colParameter.FieldName = "Parameter";
        this.colParameter.MinWidth = 35;
        this.colParameter.Name = "colParameter";
        this.colParameter.OptionsColumn.AllowEdit = false;
        this.colParameter.OptionsColumn.AllowFocus = false;
        this.colParameter.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colParameter.OptionsColumn.AllowMove = false;
        this.colParameter.OptionsColumn.AllowSize = false;
        this.colParameter.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colParameter.OptionsColumn.ReadOnly = true;
        this.colParameter.OptionsColumn.ShowInCustomizationForm = false;
        this.colParameter.OptionsFilter.AllowFilter = false;
        resources.ApplyResources(this.colParameter, "colParameter");
        // 
        // colTarget
        // 
        this.colTarget.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colTarget.AppearanceCell.BackColor")));
        this.colTarget.AppearanceCell.Options.UseBackColor = true;
        this.colTarget.AppearanceCell.Options.UseTextOptions = true;
        this.colTarget.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.colTarget.AppearanceHeader.Options.UseTextOptions = true;
        this.colTarget.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        resources.ApplyResources(this.colTarget, "colTarget");
        this.colTarget.DisplayFormat.FormatString = "f3";
        this.colTarget.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colTarget.FieldName = "Target";
        this.colTarget.MinWidth = 40;
        this.colTarget.Name = "colTarget";
        this.colTarget.OptionsColumn.AllowEdit = false;
        this.colTarget.OptionsColumn.AllowFocus = false;
        this.colTarget.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colTarget.OptionsColumn.AllowMove = false;
        this.colTarget.OptionsColumn.AllowSize = false;
        this.colTarget.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colTarget.OptionsColumn.ReadOnly = true;
        this.colTarget.OptionsColumn.ShowInCustomizationForm = false;
        this.colTarget.OptionsFilter.AllowFilter = false;
        // 
        // colPhysicalSampleData
        // 
        this.colPhysicalSampleData.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colPhysicalSampleData.AppearanceCell.BackColor")));
        this.colPhysicalSampleData.AppearanceCell.Options.UseBackColor = true;
        this.colPhysicalSampleData.AppearanceCell.Options.UseTextOptions = true;
        this.colPhysicalSampleData.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.colPhysicalSampleData.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colPhysicalSampleData.AppearanceHeader.BackColor")));
        this.colPhysicalSampleData.AppearanceHeader.Options.UseBackColor = true;
        this.colPhysicalSampleData.AppearanceHeader.Options.UseTextOptions = true;
        this.colPhysicalSampleData.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        resources.ApplyResources(this.colPhysicalSampleData, "colPhysicalSampleData");
        this.colPhysicalSampleData.FieldName = "PhysicalSample";
        this.colPhysicalSampleData.MinWidth = 40;
        this.colPhysicalSampleData.Name = "colPhysicalSampleData";
        this.colPhysicalSampleData.OptionsColumn.AllowEdit = false;
        this.colPhysicalSampleData.OptionsColumn.AllowFocus = false;
        this.colPhysicalSampleData.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colPhysicalSampleData.OptionsColumn.AllowMove = false;
        this.colPhysicalSampleData.OptionsColumn.AllowSize = false;
        this.colPhysicalSampleData.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colPhysicalSampleData.OptionsColumn.ReadOnly = true;
        this.colPhysicalSampleData.OptionsColumn.ShowInCustomizationForm = false;
        this.colPhysicalSampleData.OptionsFilter.AllowFilter = false;
        this.colPhysicalSampleData.PercentageOfHeaderInBestFit = 33;
        // 
        // colDeltaPhysicalSample
        // 
        this.colDeltaPhysicalSample.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colDeltaPhysicalSample.AppearanceCell.BackColor")));
        this.colDeltaPhysicalSample.AppearanceCell.Options.UseBackColor = true;
        this.colDeltaPhysicalSample.AppearanceCell.Options.UseTextOptions = true;
        this.colDeltaPhysicalSample.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.colDeltaPhysicalSample.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("colDeltaPhysicalSample.AppearanceHeader.BackColor")));
        this.colDeltaPhysicalSample.AppearanceHeader.Options.UseBackColor = true;
        this.colDeltaPhysicalSample.AppearanceHeader.Options.UseTextOptions = true;
        this.colDeltaPhysicalSample.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        resources.ApplyResources(this.colDeltaPhysicalSample, "colDeltaPhysicalSample");
        this.colDeltaPhysicalSample.DisplayFormat.FormatString = "f3";
        this.colDeltaPhysicalSample.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colDeltaPhysicalSample.FieldName = "DeltaPhysicalSample";
        this.colDeltaPhysicalSample.MinWidth = 40;
        this.colDeltaPhysicalSample.Name = "colDeltaPhysicalSample";
        this.colDeltaPhysicalSample.OptionsColumn.AllowEdit = false;
        this.colDeltaPhysicalSample.OptionsColumn.AllowFocus = false;
        this.colDeltaPhysicalSample.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colDeltaPhysicalSample.OptionsColumn.AllowMove = false;
        this.colDeltaPhysicalSample.OptionsColumn.AllowSize = false;
        this.colDeltaPhysicalSample.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colDeltaPhysicalSample.OptionsColumn.ReadOnly = true;
        this.colDeltaPhysicalSample.OptionsColumn.ShowInCustomizationForm = false;
        this.colDeltaPhysicalSample.OptionsFilter.AllowFilter = false;
        // 
        // colPredicted
        // 
        this.colPredicted.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colPredicted.AppearanceCell.BackColor")));
        this.colPredicted.AppearanceCell.Options.UseBackColor = true;
        this.colPredicted.AppearanceCell.Options.UseTextOptions = true;
        this.colPredicted.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.colPredicted.AppearanceHeader.Options.UseTextOptions = true;
        this.colPredicted.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        resources.ApplyResources(this.colPredicted, "colPredicted");
        this.colPredicted.DisplayFormat.FormatString = "f3";
        this.colPredicted.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colPredicted.FieldName = "Predicted";
        this.colPredicted.MinWidth = 40;
        this.colPredicted.Name = "colPredicted";
        this.colPredicted.OptionsColumn.AllowEdit = false;
        this.colPredicted.OptionsColumn.AllowFocus = false;
        this.colPredicted.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colPredicted.OptionsColumn.AllowMove = false;
        this.colPredicted.OptionsColumn.AllowSize = false;
        this.colPredicted.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colPredicted.OptionsColumn.ReadOnly = true;
        this.colPredicted.OptionsColumn.ShowInCustomizationForm = false;
        this.colPredicted.OptionsFilter.AllowFilter = false;
        // 
        // colDeltaPredicted
        // 
        this.colDeltaPredicted.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colDeltaPredicted.AppearanceCell.BackColor")));
        this.colDeltaPredicted.AppearanceCell.Options.UseBackColor = true;
        this.colDeltaPredicted.AppearanceCell.Options.UseTextOptions = true;
        this.colDeltaPredicted.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.colDeltaPredicted.AppearanceHeader.Options.UseTextOptions = true;
        this.colDeltaPredicted.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        resources.ApplyResources(this.colDeltaPredicted, "colDeltaPredicted");
        this.colDeltaPredicted.DisplayFormat.FormatString = "f3";
        this.colDeltaPredicted.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colDeltaPredicted.FieldName = "DeltaPredicted";
        this.colDeltaPredicted.MinWidth = 40;
        this.colDeltaPredicted.Name = "colDeltaPredicted";
        this.colDeltaPredicted.OptionsColumn.AllowEdit = false;
        this.colDeltaPredicted.OptionsColumn.AllowFocus = false;
        this.colDeltaPredicted.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colDeltaPredicted.OptionsColumn.AllowMove = false;
        this.colDeltaPredicted.OptionsColumn.AllowSize = false;
        this.colDeltaPredicted.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colDeltaPredicted.OptionsColumn.ReadOnly = true;
        this.colDeltaPredicted.OptionsColumn.ShowInCustomizationForm = false;
        this.colDeltaPredicted.OptionsFilter.AllowFilter = false;
        // 
        // ColorimetricDataControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.gridControlColorimetricData);
        this.Name = "ColorimetricDataControl";
        this.Controls.SetChildIndex(this.gridControlColorimetricData, 0);
        ((System.ComponentModel.ISupportInitialize)(this.gridControlColorimetricData)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewColorimetricData)).EndInit();
        this.ResumeLayout(false);

    }

    /// <summary>
    /// Static and public, so the print colours are shared by every instance; a change affects all
    /// later updates.
    /// </summary>
    public static System.Drawing.Color PrintColumnLabelColor = System.Drawing.Color.White;


    public static System.Drawing.Color PrintColumnConcColor = System.Drawing.Color.White;


    public static System.Drawing.Color PrintColumnTargetColor = System.Drawing.Color.White;


    public static System.Drawing.Color PrintColumnSampleColor = System.Drawing.Color.LightGray;


    public static System.Drawing.Color PrintColumnRecipeColor = System.Drawing.Color.LightYellow;

    /// <summary>
    /// Owns the table the grid is bound to; readonly so the binding made in the constructor stays
    /// on the same object.
    /// </summary>
    private readonly Selratia.Biz.Datasets.ColorimetricDataDS colorimetricData = new Selratia.Biz.Datasets.ColorimetricDataDS();

    private readonly System.Collections.Generic.IList<string> colorimetricDataTitles = new System.Collections.Generic.List<string>();

    private readonly System.Collections.Generic.IList<string> colorimetricDataCaptions = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Print colours, one per visible column, parallel to the captions list.
    /// </summary>
    private readonly System.Collections.Generic.IList<System.Drawing.Color> colorimetricSelveRas = new System.Collections.Generic.List<System.Drawing.Color>();

    /// <summary>
    /// Print rows, each a list of the row label and its cells in caption order.
    /// </summary>
    private readonly System.Collections.Generic.IList<System.Collections.Generic.IList<string>> colorimetricDataValues = new System.Collections.Generic.List<System.Collections.Generic.IList<string>>();

    private Selratia.BusinessObject.SampleBO? target;

    private Selratia.BusinessObject.SampleBO? physicalSample;

    private Selratia.BusinessObject.SampleBO? predictedRecipe;

    private Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS? calculationParameters;

    private Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS? formulationParameters;

    private Selratia.BusinessObject.SampleBO? backing;

    private Selratia.BusinessObject.ColorantSetBO? colorantSetBo;

    /// <summary>
    /// Set during each update from the target spectrum origin; selects CI labels and inconstancy
    /// indexes over MI labels and metamerism indexes.
    /// </summary>
    private bool showColorInconstancy;
    /// <summary>
    /// Selects the thickness-definition row and values over the plain thickness row in both the
    /// table and the print lists.
    /// </summary>
    private readonly bool showThicknessDefinition;

    /// <summary>
    /// True between BeginInit and EndInit; while set, UpdateColorimetricData does nothing.
    /// </summary>
    private bool inInit;

    /// <summary>
    /// Computes the target-versus-sample colour differences used for the delta columns and index
    /// rows.
    /// </summary>
    private readonly Selratia.Colorimetry.ColorimetricCalculator colorimetricCalculator;
    
    private readonly Selratia.Domain.Interfaces.Computation.IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator;
    
    private readonly Selratia.Domain.Interfaces.Computation.ISpectrumAddSubstract spectrumAddSubstract;

    private System.ComponentModel.IContainer? components;

    private Selratia.XtraGrid.ColibriGridColumn colDeltaPhysicalSample;

    protected internal Selratia.XtraGrid.ColibriGridColumn colDeltaPredicted;

    private Selratia.XtraGrid.ColibriGridColumn colParameter;

    private Selratia.XtraGrid.ColibriGridColumn colPhysicalSampleData;

    private Selratia.XtraGrid.ColibriGridColumn colPredicted;

    private Selratia.XtraGrid.ColibriGridColumn colTarget;

    private Selratia.XtraGrid.SelratiaGridControl gridControlColorimetricData;

    private Selratia.XtraGrid.SelratiaGridView gridViewColorimetricData;
}
