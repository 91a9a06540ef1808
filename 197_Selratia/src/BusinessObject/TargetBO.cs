using System;
using System.Runtime.Serialization;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.Persistence;
using Microsoft.ApplicationBlocks.UIProcess;


namespace Selratia.BusinessObject
{
    /// <summary>
    /// A wrapper class that extends the DataSet generated from the schema of <see cref="Selratia.Persistence.Sample"/> object.
    /// </summary>
    [Serializable()]
    public class TargetBO : SampleBO
    {
        #region Constructors
        /// <summary>
        /// This constructor restores state from serialized data and skips the default row, so a
        /// deserialized instance keeps exactly what was stored.
        /// </summary>
        [Obsolete("Obsolete")]
        public TargetBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public TargetBO()
        {
            // A freshly created target always starts with exactly one default sample row.
            InitWithDefaults();
        }

        public TargetBO(State state, string key) : base(state, key)
        {
            // Any rows the base constructor loads for this state and key are discarded, and the
            // default row takes their place.
            InitWithDefaults();
        }
        #endregion Constructors


        /// <summary>
        /// Clear runs first, so after this call the sample table holds only the new row, whatever
        /// was there before.
        /// </summary>
        private void InitWithDefaults()
        {
            Clear();
            // The arguments are positional and must follow the column order of the sample row; the
            // trailing comments name each column. The three timestamps are separate UtcNow reads,
            // so they may differ by a few ticks. The display range on X runs from 15 to 40.
            Sample.AddSampleRow(
                SequentialGuidCreator.NewGuid(), //Sample_OID
                (short) SAMPLE_TYPE.Target, //SampleSubType			
                Guid.Empty, //DisplayedSpectrum_OID
                Guid.Empty, //DisplayedAccord_OID
                "", //SampleName
                "", //SampleDescription
                1, //SampleIntensity => 1
                1, //SampleIntensityRange => 1
                15, //SampleDisplayMinX
                40, //SampleDisplayMaxX
                0, //SampleDisplayMinY
                (short) 1, //SampleCurveLineWeight => 1
                (short) 0, //SampleCurveLineStyle => 0 for InkCurve
                0.0, //SampleCurveLineAlpha => 0
                0.0, //SampleCurveLineHue
                0.0, //SampleCurveLineBrightness
                0.0, //SampleCurveLineSaturation
                0.0, //SampleCurveLineContrast
                DateTime.UtcNow, //SampleDateCreated
                DateTime.UtcNow, //SampleDateLastModified
                0, //SampleLockStatus
                0.0M, // SampleTargetMinimum  
                false, // SampleVocWeighted  
                100, // SampleTargetChromaticMinimum  
                false, // SampleCurveFitMinimum  
                 100, // SampleTargetOdorMinimum
                "", // SampleNameAlt  
                (short) 0, // SampleSecondPriority, PQ Calculations
                DateTime.UtcNow, // SampleDateTestExpired  
                 0, // SampleTMSNMin  
                 0, // SampleTMSNTarg  
                 0, // SampleTMSNMax  
                "", // SampleIsomerCheckChemical  
                 0, // SampleIsSecondarySMB  
                 0, // SampleTargetGeometry    
                 false, // SampleIsIrlTarget
                ""// aeVNA_OID
            );
        }


    } //end class 	
} //end namespace BO
