using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Enumerations
{
    /// <summary>
    /// Holds all the Building Blocks used in JobInfo
    /// </summary>
    public class BuildingBlock : IBuildingBlock
    {
        /// <summary>
        /// Key passed to Literals for the display name; report settings may match blocks by it, so
        /// renaming a value changes lookup and stored data.
        /// </summary>
        private readonly string buildingBlockId;
        /// <summary>
        /// -1 means "not placed yet"; only the public constructor sets a real position.
        /// </summary>
        private int index;
        private bool visible;
        private int columns;
        #region Static Fields
        /// <summary>
        /// These shared instances are mutable (Visible, Columns), so a change through one is seen
        /// by every list that holds it.
        /// </summary>
        public static BuildingBlock SPECTRAL_CURVES = new BuildingBlock("SpectralCurves");
        public static BuildingBlock SPECTRA_DATA = new BuildingBlock("SpectraData");
        /// <summary>
        /// CIELAB_CHART belongs to both the QC and the recipe lists, so the same object is shared
        /// between them.
        /// </summary>
        public static BuildingBlock CIELAB_CHART = new BuildingBlock("CIELabChart");
        /// <summary>
        /// Image.
        /// </summary>
        public static BuildingBlock IMAGE = new BuildingBlock("Image");
        /// <summary>
        /// changelog.
        /// </summary>
        public static BuildingBlock ChangeLog = new BuildingBlock("ChangeLog");
        /// <summary>
        /// JobAttributes in Quality Assurance Module.
        /// </summary>
        public static BuildingBlock QC_JOB_ATTRIBUTES = new BuildingBlock("QCJobAttributes");
        /// <summary>
        /// custom properties in Quality Assurance Module.
        /// </summary>
        public static BuildingBlock QC_CUSTOM_PROPERTIES = new BuildingBlock("QCCustomProperties");
        /// <summary>
        /// statistics in Quality Assurance Module.
        /// </summary>
        public static BuildingBlock QC_STATISTICS = new BuildingBlock("QCStatistics");
        /// <summary>
        /// Trend charts all colors (delta E) in Quality Assurance Module.
        /// </summary>
        public static BuildingBlock TREND_CHART_ALLCOLORS = new BuildingBlock("TrendChartAllColors");
        /// <summary>
        /// Trend charts.
        /// </summary>
        public static BuildingBlock TREND_CHARTS = new BuildingBlock("TrendCharts");
        /// <summary>
        /// QC pass/fail.
        /// </summary>
        public static BuildingBlock QC_JOB_RESULTS = new BuildingBlock("QCJobResults");
        /// <summary>
        /// Hoecker plots for all colours in Quality Assurance Module.
        /// </summary>
        public static BuildingBlock HOECKER_PLOT_ALLCOLORS = new BuildingBlock("HoeckerPlotAllColors");
        /// <summary>
        /// Hoecker plots.
        /// </summary>
        public static BuildingBlock HOECKER_PLOT = new BuildingBlock("HoeckerPlot");
        /// <summary>
        /// all measurements listed in one table in Quality Assurance Module.
        /// </summary>
        public static BuildingBlock MULTI_JOB_SCORECARD = new BuildingBlock("MultiJobScorecard");
        /// <summary>
        /// Standard attributes in Standard definition Module.
        /// </summary>
        public static BuildingBlock STANDARD_ATTRIBUTES = new BuildingBlock("StandardAttributes");
        /// <summary>
        /// custom properties in Standard definition Module.
        /// </summary>
        public static BuildingBlock STANDARD_CUSTOM_PROPERTIES = new BuildingBlock("StandardCustomProperties");
        /// <summary>
        /// measurement info listed in one table in Standard definition Module.
        /// </summary>
        public static BuildingBlock STANDARD_MEASUREMENT_INFO = new BuildingBlock("StandardMeasurementInfo");
        /// <summary>
        /// Color coordinates in Standard definition Module.
        /// </summary>
        public static BuildingBlock COLOR_COORDINATES = new BuildingBlock("COLOR_COORDINATES");
        /// <summary>
        /// Illuminants limits in Standard definition Module.
        /// </summary>
        public static BuildingBlock ILLUMINANTS_LIMITS = new BuildingBlock("ILLUMINANTS_LIMITS");
        /// <summary>
        /// Standard texture.
        /// </summary>
        public static BuildingBlock STANDARD_TEXTURE = new BuildingBlock("StandardTexture");
        /// <summary>
        /// Recipe parameters.
        /// </summary>
        public static BuildingBlock RECIPE_PARAMETERS = new BuildingBlock("recipeParameters");
        /// <summary>
        /// Recipe custom properties.
        /// </summary>
        public static BuildingBlock RECIPE_CUSTOM_PROPERTIES = new BuildingBlock("recipeCustomProperties");
        /// <summary>
        /// Solid Recipe.
        /// </summary>
        public static BuildingBlock SOLID_RECIPE = new BuildingBlock("SolidRecipe");
        /// <summary>
        /// Colorimetric data.
        /// </summary>
        public static BuildingBlock COLORIMETRIC_DATA = new BuildingBlock("ColorimetricData");
        /// <summary>
        /// Delta data.
        /// </summary>
        public static BuildingBlock DELTA_DATA = new BuildingBlock("DeltaData");
        /// <summary>
        /// Formulation parameters.
        /// </summary>
        public static BuildingBlock FORMULATION_PARAMETERS = new BuildingBlock("formulationParameters");
        /// <summary>
        /// Instrument settings.
        /// </summary>
        public static BuildingBlock INSTRUMENT_SETTINGS = new BuildingBlock("instrumentSettings");
        /// <summary>
        /// Shade preview.
        /// </summary>
        public static BuildingBlock SHADE_PREVIEW = new BuildingBlock("ShadePreview");
        /// <summary>
        /// Spectrum conditions.
        /// </summary>
        public static BuildingBlock SPECTRUM_CONDITIONS = new BuildingBlock("SpectrumConditions");

        #endregion

        #region Static Members
        /// <summary>
        /// Not every block is in this array: MULTI_JOB_SCORECARD and STANDARD_TEXTURE appear only
        /// in their module lists. A block added here is not shown in any report type unless it is
        /// also added to one of the lists below.
        /// </summary>
        public static readonly IBuildingBlock[] buildingBlockCollection = new IBuildingBlock[]
            { SPECTRAL_CURVES, SPECTRA_DATA, CIELAB_CHART, IMAGE, ChangeLog,
			QC_JOB_ATTRIBUTES, QC_CUSTOM_PROPERTIES, QC_STATISTICS, TREND_CHART_ALLCOLORS, TREND_CHARTS,
			QC_JOB_RESULTS, HOECKER_PLOT_ALLCOLORS, HOECKER_PLOT, STANDARD_ATTRIBUTES, STANDARD_CUSTOM_PROPERTIES,
			STANDARD_MEASUREMENT_INFO, COLOR_COORDINATES, ILLUMINANTS_LIMITS, RECIPE_PARAMETERS, RECIPE_CUSTOM_PROPERTIES,
            SOLID_RECIPE,COLORIMETRIC_DATA, DELTA_DATA, FORMULATION_PARAMETERS, INSTRUMENT_SETTINGS,
            SHADE_PREVIEW, SPECTRUM_CONDITIONS};

        /// <summary>
        /// List of building blocks applicable for QC jobs
        /// </summary>
        public static readonly List<IBuildingBlock> qcBuildingBlockCollection = new List<IBuildingBlock>()
        {
            QC_JOB_ATTRIBUTES, QC_CUSTOM_PROPERTIES, QC_STATISTICS, TREND_CHART_ALLCOLORS, CIELAB_CHART,
			SPECTRAL_CURVES, SPECTRA_DATA, TREND_CHARTS,  QC_JOB_RESULTS, HOECKER_PLOT_ALLCOLORS,
			HOECKER_PLOT, IMAGE, MULTI_JOB_SCORECARD
        };

        /// <summary>
        /// // List of building blocks applicable for standards
        /// </summary>
        public static readonly List<IBuildingBlock> standardBuildingBlockCollection = new List<IBuildingBlock>()
        {
            STANDARD_ATTRIBUTES, STANDARD_CUSTOM_PROPERTIES, STANDARD_MEASUREMENT_INFO, SPECTRAL_CURVES,
            SPECTRA_DATA, COLOR_COORDINATES, STANDARD_TEXTURE, ILLUMINANTS_LIMITS
        };

        /// <summary>
        /// // List of building blocks applicable for recipe
        /// </summary>
        public static readonly List<IBuildingBlock> recipeBuildingBlockCollection = new List<IBuildingBlock>()
        {
            RECIPE_PARAMETERS, RECIPE_CUSTOM_PROPERTIES, SOLID_RECIPE, COLORIMETRIC_DATA, SPECTRA_DATA,
            DELTA_DATA, FORMULATION_PARAMETERS, INSTRUMENT_SETTINGS, SPECTRAL_CURVES,
            CIELAB_CHART, SHADE_PREVIEW, SPECTRUM_CONDITIONS, IMAGE

        };

        /// <summary>
        /// Hidden constructor
        /// </summary>
        /// <param name="buildingBlockId">Building block Identifyer</param>
        private BuildingBlock(string buildingBlockId)
        {
            // Defaults for the catalogue instances: no position yet, visible, one column.
            this.buildingBlockId = buildingBlockId;
            this.index = -1;
            this.visible = true;
            this.columns = 1;
        }

        /// <summary>
        /// Used for per-report copies that carry a stored position and layout. The id should match
        /// one of the static ids so the literal lookup still resolves.
        /// </summary>
        public BuildingBlock(string buildingBlockId, int index, bool visible, int columns)
        {
            this.buildingBlockId = buildingBlockId;
            this.index = index;
            this.visible = visible;
            this.columns = columns;
        }
        #endregion

        #region Class methods
        /// <summary>
        /// Gets the building block identifier.
        /// </summary>
        /// <value>
        /// The building block identifier.
        /// </value>
        public string BuildingBlockId => buildingBlockId;

        /// <summary>
        /// Gets the literal.
        /// </summary>
        /// <value>
        /// The literal.
        /// </value>
        public string DisplayName
        {
            // Looked up again on every read, so the name follows the current language; an id with
            // no literal shows whatever GetLiteral returns for it.
            [System.Diagnostics.DebuggerStepThrough]
            get => Literals.Instance.GetLiteral(buildingBlockId);
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get => index; }
        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        /// <value>
        /// The visible.
        /// </value>
        public bool Visible { get => visible; set => visible = value; }

        /// <summary>
        /// Column count in the report layout; no range check, so callers must keep it at 1 or more.
        /// </summary>
        public int Columns { get => columns; set => columns = value; }

        /// <summary>
        /// Lists and combo boxes that show these objects display the localized name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion
    }
}
