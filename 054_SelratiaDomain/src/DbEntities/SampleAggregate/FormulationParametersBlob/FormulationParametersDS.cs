/*
 * Adds construction, loading, saving and upgrade logic to the generated typed DataSet of
 * formulation parameters. The data travels as compressed XML: Set(string) decompresses it through
 * the injected IStreamCompressor, reloads the tables and then upgrades older batch-addition
 * fields. GetCompressedData compresses it back. Every logic method works on the first
 * FormulationParameter row, so at least one row must exist. Units rows are keyed by ingredient
 * type and are filled with defaults on demand. When a state store and key were given,
 * FireChangedEvent writes the dataset into that store after each full reload.
 */
using Selratia.Domain.Constants;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob
{
	//******************************************
	// Typed datasets
	//******************************************
	[Serializable()]
	[System.ComponentModel.DesignerCategory("code")]
	[System.ComponentModel.ToolboxItem(true)]
	[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
	[System.Xml.Serialization.XmlRootAttribute("FormulationParametersDS")]
	[System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
	public partial class FormulationParametersDS : DataSet {

        /// <summary>
        /// The state store and key are set only by the three-argument constructor. FireChangedEvent
        /// does nothing unless both are non-null.
        /// </summary>
        private readonly Microsoft.ApplicationBlocks.UIProcess.State state;
        private readonly string key;
        /// <summary>
        /// Used by Set(string) and GetCompressedData. It is assigned only by the constructors that
        /// take it.
        /// </summary>
        private readonly Selratia.Domain.Interfaces.Services.IStreamCompressor streamCompressor;

        [Selratia.Domain.Constants.DInject]
        public FormulationParametersDS(Selratia.Domain.Interfaces.Services.IStreamCompressor streamCompressor) : this() 
        {
            this.streamCompressor = streamCompressor;
        }

        /// <summary>
        /// Starts with one default FormulationParameter row, so code that reads
        /// FormulationParameter[0] works straight away.
        /// </summary>
        public FormulationParametersDS(Selratia.Domain.Interfaces.Services.IStreamCompressor streamCompressor, Microsoft.ApplicationBlocks.UIProcess.State state, string key) : this(streamCompressor)
		{
			this.state = state;
			this.key = key;
			InitWithDefaults();
		}

        /// <summary>
        /// The default row is replaced at once, because Set clears the tables before it reads the
        /// XML.
        /// </summary>
        public FormulationParametersDS(Selratia.Domain.Interfaces.Services.IStreamCompressor streamCompressor, string compressedData) : this(streamCompressor)
		{
			InitWithDefaults();
			this.Set(compressedData);
		}

        /// <summary>
        /// Copies the schema and rows of the given dataset without adding a default row, then
        /// accepts the changes so the copy begins unmodified.
        /// </summary>
        public FormulationParametersDS(Selratia.Domain.Interfaces.Services.IStreamCompressor streamCompressor, FormulationParametersDS formulationParams) : this(streamCompressor)
		{
			Merge(formulationParams);
            AcceptChanges();
		}

		public void Set(string compressedData)
		{
            // The compressor returns a stream, and the using block disposes it after the XML has
            // been read and upgraded.
            using (Stream str = streamCompressor.DeCompressIntoStream(compressedData))
			{
                this.Set(new StreamReader(str, Encoding.UTF8));

                // The upgrades run after Set(TextReader) has already called AcceptChanges, so any
                // values they fill in remain as pending row changes.
                UpgradeBatchAdditionLimits();

                UpgradeBatchCorrAllowLeftovers();
            }
		}

		public void Set(FormulationParametersDS formulationParamsDs)
		{
			// Clear comes first, so Merge does not combine old rows with the incoming ones.
			this.Clear();
			this.Merge(formulationParamsDs);
			this.AcceptChanges();
			this.FireChangedEvent();
		}

		public void Set(System.IO.TextReader stream)
		{
			this.Clear();
			this.ReadXml(stream);
			this.AcceptChanges();

			FireChangedEvent();
		}

        /// <summary>
        /// Returns the dataset as XML text, decoded as UTF-8, the same encoding Set(string) uses to
        /// read it back.
        /// </summary>
        public override string ToString()
		{
			using (MemoryStream streamRes = new MemoryStream())
			{
                WriteXml(streamRes);
				return Encoding.UTF8.GetString(streamRes.ToArray());
            }
		}

		public string GetCompressedData()
		{
            return streamCompressor.Compress(this);
        }


		/// <summary>
		/// Upgrades this dataset and the other one in place before the comparison, so both are
		/// changed as a side effect.
		/// </summary>
		public bool BatchCalculationModeDiffer(FormulationParametersDS fpBo, int numDigitsFormulation)
		{
			UpgradeBatchAdditionLimits();
            fpBo.UpgradeBatchAdditionLimits();

            return FormulationParameters.IsBatchCalculationModeDifferent(FormulationParameter[0], fpBo.FormulationParameter[0], numDigitsFormulation);
		}


		/// <summary>
		/// Chooses the amount column by formulation type and falls back to 100 when that column is
		/// null or the type matches no case. A DBNull FormulationType makes the typed getter throw.
		/// </summary>
		public double GetAmount()
		{
			double amount = 100.0;

			switch (FormulationParameter[0].FormulationType)
			{
				case (int)FORMULATION_TYPE.Solid:
				case (int)FORMULATION_TYPE.PigmentRatio:
					amount = FormulationParameter[0].IsWeightNull() ? 100.0 : FormulationParameter[0].Weight;
					break;
				case (int)FORMULATION_TYPE.Volume:
					amount = FormulationParameter[0].IsVolumeNull() ? 100.0 : FormulationParameter[0].Volume;
					break;
				case (int)FORMULATION_TYPE.Shots:
					// The per-shot volume is ShotVolume / 1000 / ShotFraction. With 29.57 and 384
					// that is about 0.0000770, so a volume of 100 gives about 1,298,613.
					double shotVolume = FormulationParameter[0].ShotVolume / 1000.0 / FormulationParameter[0].ShotFraction;
					// A per-shot volume this close to zero is replaced by 1.0, so the later
					// division does not blow up.
					if (Math.Abs(shotVolume) < 0.0000001)
					{
						shotVolume = 1.0;
					}
					amount = FormulationParameter[0].IsVolumeNull() ? 100.0 : FormulationParameter[0].Volume;
					amount = amount / shotVolume;
					break;
				case (int)FORMULATION_TYPE.Weight:
					amount = FormulationParameter[0].IsWeightNull() ? 100.0 : FormulationParameter[0].Weight;
					break;
				case (int)FORMULATION_TYPE.Masterbatch:
					amount = FormulationParameter[0].IsMasterBatch_ProductionNull() ? 100.0 : FormulationParameter[0].MasterBatch_Production;
					break;
				case (int)FORMULATION_TYPE.Concentrate:
					amount = FormulationParameter[0].IsMasterBatch_ProductionNull() ? 100.0 : FormulationParameter[0].MasterBatch_Production;
					break;
			}

			return amount;
		}


		public void SetAmountBasedOnSolidRecipe(double sumOfBinderAndWhite, double sumOfBinders, double sum, double sumOfInks)
		{
			FormulationParameters.SetAmountBasedOnSolidRecipe(FormulationParameter[0], sumOfBinderAndWhite, sumOfBinders, sum, sumOfInks);
        }

		//******************************************
		// Typed datasets methods declarations
		//******************************************

		protected void InitWithDefaults()
		{
			Clear();
			AddEmptyFormulationParametersRow();
		}

		/// <summary>
		/// The values are positional and must follow the column order of
		/// AddFormulationParameterRow. Because the whole ItemArray is set, they override the column
		/// defaults: ShotVolume and ShotFraction become 0, not 29.57 and 384. The null for
		/// ExternalOriginalData leaves that column DBNull.
		/// </summary>
		public FormulationParameterRow AddEmptyFormulationParametersRow()
		{
			return FormulationParameter.AddFormulationParameterRow(
				(int) FORMULATION_TYPE.Solid, //FormulationType
				100.0, //Weight
				100.0, //Volume
				2.0,  //MasterBatch_Dosage
				100.0, //MasterBatch_Production
				20.0, //PigmentLoadLimit
				"", //MasterBatch_Carrier
				false, //IsPHR
				false, //IsBinderAndWhiteCombined
				100.0, //ExistingBatchAmount
				((int) BatchCorrectionMode.NoBatchCorrection), //BatchCalculationMode
				60.0,  //Viscosity
				(int)VISCOSITY_UNIT.mPas, //ViscosityUnit
				false, //IsViscosityOn
				(int)INK_DISPLAY_TYPE.HeavyInk, //InkDisplayType
				"", //Ink_TechnicalBinderName
				0.0, //Ink_TechnicalBinderConc
				0.0, //ShotRounding
				0.0, //ShotVolume
				0.0, //ShotFraction
				false, //UseTintStrength
				-1.0,//SubstrateFactor
				0.0, //BatchAdditionLimit
				false,  //ShowPercentage
				0, //MaxAddPigmentsInCorrection
				0.0, //BatchAdditionDeltaE
                (int)Domain.Constants.BATCH_ADDITION_TYPE.NO_LIMIT, //BatchAdditionType
				true, //BatchCorrAllowLeftovers
				false, //FixFormulationConcentration
                Guid.Empty,//Thickness Definition OID
				string.Empty,//Thickness Definition ID
				string.Empty,//Thickness Definition Name
				string.Empty,//Thickness Definition Info
				0.0,//Thickness Definition AbsoluteThickness
				(int)THICKNESS_UNIT.microns,//Thickness Definition UnitEnum
				(int)(PrintProcessEnum.Unknown),//Thickness Definition PrintProcessEnum
				0,//Thickness Definition ModeEnum
                Guid.Empty, //ColorantSetOid
				false, //UseThicknessDefinition
				(int) Domain.Constants.MinMaxFixMode.Relative.Enum,  //MinMaxFixModeEnum
				100.0,  //CanSize
				null,
				1.0, //relative thickness ratio
				-1, //Weight mode
				false //KeepPigmentLoadDuringCorrection
			);
		}

		public void FireChangedEvent()
		{
			if (this.state != null && this.key != null)
			{
				this.state[this.key] = this;
			}
		}

		/// <summary>
		/// Fills batch-addition fields missing from older data. A null limit gets 10, delta E 1 and
		/// NO_LIMIT. If only the type is null, a positive limit means LIMIT_PERCENT and the limit
		/// is made absolute, so -5 becomes NO_LIMIT with limit 5.
		/// </summary>
		public void UpgradeBatchAdditionLimits()
		{
			var fpb = FormulationParameter[0];

			if (fpb.IsBatchAdditionLimitNull())
			{
				fpb.BatchAdditionLimit = 10.0;
                fpb.BatchAdditionDeltaE = 1.0;
				fpb.BatchAdditionType = (int)Selratia.Domain.Constants.BATCH_ADDITION_TYPE.NO_LIMIT;
			}
			else if (fpb.IsBatchAdditionTypeNull())
			{
				fpb.BatchAdditionDeltaE = 1.0;
				fpb.BatchAdditionType = (fpb.BatchAdditionLimit > 0.0) ? (int)Selratia.Domain.Constants.BATCH_ADDITION_TYPE.LIMIT_PERCENT : (int)Selratia.Domain.Constants.BATCH_ADDITION_TYPE.NO_LIMIT;
                fpb.BatchAdditionLimit = Math.Abs(fpb.BatchAdditionLimit);
            }
			// Only reached with a null delta E when both limit and type were already set, because
			// the two branches above always fill delta E.
			if (fpb.IsBatchAdditionDeltaENull())
			{
				fpb.BatchAdditionDeltaE = 0.0;
			}
		}

		public void UpgradeBatchCorrAllowLeftovers()
		{
			var fpb = FormulationParameter[0];

			if (fpb.IsBatchCorrAllowLeftoversNull())
			{
				fpb.BatchCorrAllowLeftovers = true;
			}
		}

		/// <summary>
		/// Looks the row up by its unique IngredientType key. A missing row is added with every
		/// column given explicitly, so the column defaults (UnitType 2, decimals 0) are not used.
		/// An existing row has only its null columns filled, with the same values.
		/// </summary>
		public UnitsRow GetInitializedUnitValues(Constants.UnitIngredientType unitIngredientType)
		{
            const string emptyPrefixSuffix = "";
			UnitsRow unitValues = Units.FindByIngredientType((int)unitIngredientType);

            const int decimalsOfLastUnitDefault = 5;
			const FormulationUnitRoundingType roundingTypeDefault = FormulationUnitRoundingType.Normal;
			const double roundOffDefault= 0.1;

            if (unitValues == null)
			{
                // The values passed are: use default true, Volume unit type, factor 1, three
                // fractions of 1 with empty prefixes and suffixes, no show-if-zero flags, 5
                // decimals, round-off 0.1 and Normal rounding.
                return Units.AddUnitsRow((int)unitIngredientType, true, (int)FORMULATION_TYPE.Volume, 1.0, emptyPrefixSuffix, 1.0, emptyPrefixSuffix, false, emptyPrefixSuffix, 1.0, emptyPrefixSuffix, false, emptyPrefixSuffix, 1.0, emptyPrefixSuffix, false, decimalsOfLastUnitDefault, roundOffDefault, (int)roundingTypeDefault);
            }

			if (unitValues.IsUnitTypeNull()) unitValues.UnitType = (int)FORMULATION_TYPE.Volume;
			if (unitValues.IsUseDefaultNull()) unitValues.UseDefault = true;
			if (unitValues.IsUnitFactorNull()) unitValues.UnitFactor = 1.0;
			if (unitValues.IsFraction1Null()) unitValues.Fraction1 = 1.0;
			if (unitValues.IsFraction2Null()) unitValues.Fraction2 = 1.0;
			if (unitValues.IsFraction3Null()) unitValues.Fraction3 = 1.0;
			if (unitValues.IsPrefix1Null()) unitValues.Prefix1 = emptyPrefixSuffix;
			if (unitValues.IsPrefix2Null()) unitValues.Prefix2 = emptyPrefixSuffix;
			if (unitValues.IsPrefix3Null()) unitValues.Prefix3 = emptyPrefixSuffix;
			if (unitValues.IsSuffix1Null()) unitValues.Suffix1 = emptyPrefixSuffix;
			if (unitValues.IsSuffix2Null()) unitValues.Suffix2 = emptyPrefixSuffix;
			if (unitValues.IsSuffix3Null()) unitValues.Suffix3 = emptyPrefixSuffix;
			if (unitValues.IsShow1IfZeroNull()) unitValues.Show1IfZero = false;
			if (unitValues.IsShow2IfZeroNull()) unitValues.Show2IfZero = false;
			if (unitValues.IsShow3IfZeroNull()) unitValues.Show3IfZero = false;


            if (unitValues.IsDecimalsOfLastUnitNull())
            {
                unitValues.DecimalsOfLastUnit = decimalsOfLastUnitDefault;
            }

			if (unitValues.IsRoundOffNull())
			{
				unitValues.RoundOff = roundOffDefault;
			}

			if (unitValues.IsRoundingTypeNull())
			{
				unitValues.RoundingType = (int) roundingTypeDefault;
			}


            return unitValues;
		}

        /// <summary>
        /// Copies every setting except IngredientType and UseDefault. The typed getters throw on a
        /// DBNull source column, except RoundOff and RoundingType, which return 0, so the source
        /// should first pass through GetInitializedUnitValues.
        /// </summary>
        public static void CopyUnitRowSettings(UnitsRow sourceUnitValues, UnitsRow destinationUnitValues)
		{
			destinationUnitValues.UnitType = sourceUnitValues.UnitType;
			destinationUnitValues.Fraction1 = sourceUnitValues.Fraction1;
			destinationUnitValues.Fraction2 = sourceUnitValues.Fraction2;
			destinationUnitValues.Fraction3 = sourceUnitValues.Fraction3;
			destinationUnitValues.Prefix1 = sourceUnitValues.Prefix1;
			destinationUnitValues.Prefix2 = sourceUnitValues.Prefix2;
			destinationUnitValues.Prefix3 = sourceUnitValues.Prefix3;
			destinationUnitValues.Show1IfZero = sourceUnitValues.Show1IfZero;
			destinationUnitValues.Show2IfZero = sourceUnitValues.Show2IfZero;
			destinationUnitValues.Show3IfZero = sourceUnitValues.Show3IfZero;
			destinationUnitValues.Suffix1 = sourceUnitValues.Suffix1;
			destinationUnitValues.Suffix2 = sourceUnitValues.Suffix2;
			destinationUnitValues.Suffix3 = sourceUnitValues.Suffix3;
			destinationUnitValues.UnitFactor = sourceUnitValues.UnitFactor;

			destinationUnitValues.DecimalsOfLastUnit = sourceUnitValues.DecimalsOfLastUnit;
			destinationUnitValues.RoundOff = sourceUnitValues.RoundOff;
			destinationUnitValues.RoundingType = sourceUnitValues.RoundingType;
        }

        /// <summary>
        /// Gets the proper unit according to <see cref="IngredientType"/>
        /// and <see cref="ColorGroup"/>.
        /// </summary>
        /// <param name="ingredientType">Type of the ingredient.</param>
        /// <param name="ingredientColor">Color of the ingredient.</param>
        /// <returns></returns>
        public static Constants.UnitIngredientType GetUnitIngredientType(IngredientType ingredientType, ColorGroup ingredientColor)
		{
            return FormulationParameters.GetUnitIngredientType(ingredientType, ingredientColor);
		}
	}
}
