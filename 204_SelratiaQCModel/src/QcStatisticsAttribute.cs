/*
 * Defines a fixed set of statistics attributes, each named after a column of the color-difference
 * data table and carrying two flags: whether its summary columns are shown by default, and whether
 * its values are also pooled across all standards. Every instance adds itself to a shared static
 * registry when it is constructed. The registry therefore holds the attributes in field
 * declaration order. Other code enumerates it to build the statistics columns, the per-standard
 * rows and the all-standards row.
 */
namespace Selratia.QC.Model
{
    using System.Collections.Generic;
    using Selratia.Biz.Datasets;

    public class QcStatisticsAttribute
    {
        /// <summary>
        /// This typed table instance is kept only so the constructors can read column names from
        /// it. It and the registry list must stay declared above the attribute fields. Static
        /// initializers run in textual order, and the constructors dereference both.
        /// </summary>
        private static readonly ColorDifferenceDS.ColorDifferenceDataTable ColorDifference = new ColorDifferenceDS().ColorDifference;
        private static readonly List<QcStatisticsAttribute> AllAttributes = new List<QcStatisticsAttribute>();

        private readonly bool visible;
        private readonly bool allStandards;
        private readonly string name;

        /// <summary>
        /// Returns the shared registry itself, not a copy. Its order, which is the field
        /// declaration order below, decides the order of attribute columns and row values
        /// elsewhere, so reordering the fields changes table layouts.
        /// </summary>
        public static List<QcStatisticsAttribute> Attributes
        {
            get
            {
                return AllAttributes;
            }
        }

        public bool Visible
        {
            get
            {
                return this.visible;
            }
        }

        public bool AllStandards
        {
            get
            {
                return this.allStandards;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Only this attribute passes visible as true. It is therefore the only one whose average,
        /// minimum and maximum columns are shown by default; every other attribute is created
        /// hidden.
        /// </summary>
        public static QcStatisticsAttribute DeltaE = new QcStatisticsAttribute(ColorDifference.dEColumn, true);
        public static QcStatisticsAttribute DeltaL = new QcStatisticsAttribute(ColorDifference.dLColumn);
        public static QcStatisticsAttribute Deltaa = new QcStatisticsAttribute(ColorDifference.daColumn);
        public static QcStatisticsAttribute Deltab = new QcStatisticsAttribute(ColorDifference.dbColumn);
        public static QcStatisticsAttribute DeltaC = new QcStatisticsAttribute(ColorDifference.dCColumn);
        public static QcStatisticsAttribute DeltaH = new QcStatisticsAttribute(ColorDifference.dHColumn);
        public static QcStatisticsAttribute DeltaX = new QcStatisticsAttribute(ColorDifference.dXColumn);
        public static QcStatisticsAttribute DeltaY = new QcStatisticsAttribute(ColorDifference.dYColumn);
        public static QcStatisticsAttribute DeltaZ = new QcStatisticsAttribute(ColorDifference.dZColumn);
        public static QcStatisticsAttribute DeltaE00 = new QcStatisticsAttribute(ColorDifference.E00Column);
        public static QcStatisticsAttribute DeltaE94 = new QcStatisticsAttribute(ColorDifference.E94Column);
        public static QcStatisticsAttribute DeltaCMC = new QcStatisticsAttribute(ColorDifference.CMCColumn);
        public static QcStatisticsAttribute DeltaFMC2 = new QcStatisticsAttribute(ColorDifference.FMC2Column);
        public static QcStatisticsAttribute DeltaE_Hunter = new QcStatisticsAttribute(ColorDifference.dE_HunterColumn);
        /// <summary>
        /// An attribute built with allStandards false still gets per-standard statistics. It
        /// contributes no pooled values, so the all-standards row shows empty cells for it.
        /// </summary>
        public static QcStatisticsAttribute DotGain = new QcStatisticsAttribute(ColorDifference.dotGainColumn, false, allStandards: false);
        public static QcStatisticsAttribute DeltaDotGain = new QcStatisticsAttribute(ColorDifference.DeltaDotGainColumn, false, allStandards: false);
        public static QcStatisticsAttribute DensityLambdaMax = new QcStatisticsAttribute(ColorDifference.DensityLambdaMaxColumn, false, allStandards: false);
        public static QcStatisticsAttribute DeltaDensityLambdaMax = new QcStatisticsAttribute(ColorDifference.DeltaDensityLambdaMaxColumn);
        public static QcStatisticsAttribute DensityIsoT = new QcStatisticsAttribute(ColorDifference.DensityIsoTColumn, false, allStandards: false);
        public static QcStatisticsAttribute DeltaDensityIsoT = new QcStatisticsAttribute(ColorDifference.DeltaDensityIsoTColumn);
        public static QcStatisticsAttribute Density_DIN = new QcStatisticsAttribute(ColorDifference.Density_DINColumn, false, allStandards: false);
        public static QcStatisticsAttribute DeltaDensityDIN = new QcStatisticsAttribute(ColorDifference.DeltaDensityDINColumn);
        public static QcStatisticsAttribute DensityIsoE = new QcStatisticsAttribute(ColorDifference.DensityIsoEColumn, false, allStandards: false);
        public static QcStatisticsAttribute DeltaDensityIsoE = new QcStatisticsAttribute(ColorDifference.DeltaDensityIsoEColumn);
        public static QcStatisticsAttribute SmartmatchDelta = new QcStatisticsAttribute(ColorDifference.SmartmatchDeltaColumn);
        public static QcStatisticsAttribute SmartmatchCorrection = new QcStatisticsAttribute(ColorDifference.SmartmatchCorrectionColumn, false, allStandards: false);
        public static QcStatisticsAttribute SmartmatchUndertoneDelta = new QcStatisticsAttribute(ColorDifference.SmartmatchUndertoneDeltaColumn);
        public static QcStatisticsAttribute SmartmatchUndertoneLevel = new QcStatisticsAttribute(ColorDifference.SmartmatchUndertoneLevelColumn, false, allStandards: false);
        public static QcStatisticsAttribute GreyScaleISO = new QcStatisticsAttribute(ColorDifference.GreyScaleISOColumn, false, allStandards: false);
        public static QcStatisticsAttribute StainingScaleRatingIso105A04 = new QcStatisticsAttribute(ColorDifference.StainingScaleRatingIso105A04Column, false);
        public static QcStatisticsAttribute SValue = new QcStatisticsAttribute(ColorDifference.SValueColumn, false);
        public static QcStatisticsAttribute DeltaGloss = new QcStatisticsAttribute(ColorDifference.DeltaGlossColumn);
        public static QcStatisticsAttribute MidToneSpread = new QcStatisticsAttribute(ColorDifference.MidToneSpreadColumn);
        public static QcStatisticsAttribute SpotColorToneValueIncrease = new QcStatisticsAttribute(ColorDifference.SpotColorToneValueIncreaseColumn);
        public static QcStatisticsAttribute DeltaSpotColorToneValue = new QcStatisticsAttribute(ColorDifference.DeltaSpotColorToneValueColumn);
        public static QcStatisticsAttribute SpotColorToneValue = new QcStatisticsAttribute(ColorDifference.SpotColorToneValueColumn);
        public static QcStatisticsAttribute ToneSpread = new QcStatisticsAttribute(ColorDifference.ToneSpreadColumn);
        public static QcStatisticsAttribute BrillianceIndex = new QcStatisticsAttribute(ColorDifference.BrillianceIndexColumn, false, allStandards: false);
        public static QcStatisticsAttribute DeltaBrillianceIndex = new QcStatisticsAttribute(ColorDifference.DeltaBrillianceIndexColumn, false);
        public static QcStatisticsAttribute SurfaceTemperature = new QcStatisticsAttribute(ColorDifference.SurfaceTemperatureColumn, false);

        /// <summary>
        /// In this overload allStandards defaults to true. That is why hidden attributes such as
        /// SValue or SurfaceTemperature are still pooled across standards.
        /// </summary>
        private QcStatisticsAttribute(System.Data.DataColumn attribute, bool visible) : this(attribute, visible, true)
        {

        }

        private QcStatisticsAttribute(System.Data.DataColumn attribute, bool visible, bool allStandards)
        {
            this.visible = visible;
            // The column name becomes the key used to read attribute values from result lines and
            // to index the statistics dictionaries. Two attributes on the same column would make
            // Dictionary.Add throw on the duplicate key.
            this.name = attribute.ColumnName;
            this.allStandards = allStandards;

            // Both other constructors chain here, and all constructors are private. The registry
            // therefore holds exactly the attribute fields declared in this class.
            AllAttributes.Add(this);
        }

        /// <summary>
        /// Chains with visible false, which yields a hidden attribute that is pooled across
        /// standards.
        /// </summary>
        private QcStatisticsAttribute(System.Data.DataColumn attribute) : this(attribute, false)
        {

        }
    }
}
