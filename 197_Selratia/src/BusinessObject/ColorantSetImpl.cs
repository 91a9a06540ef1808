#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

using log4net;

using Selratia.Biz;
using Selratia.Biz.Datasets;

using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Computation.SpectrumCalc;

using Microsoft.Extensions.Configuration;

using Selratia.Specify.Domain.Models.ColorantSetAggregate;

using Selratia.Data.ColorantSet;

using Selratia.Domain;

using Selratia.Domain.Computation;
using Selratia.Domain.Constants;

using Selratia.Domain.Interfaces.Computation;



using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using Selratia.Services.Compressors;

using Selratia.Specify.Domain.Models.SampleAggregate;



#endregion

namespace Selratia.BusinessObject
{
	#region ColorantSetImpl

	public class ColorantSetImpl : BOImpl, IColorantSet 
	{
		#region Definitions

	    /// <summary>
		/// Logger for this class
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(ColorantSetImpl));

		// Domain object
		/// <summary>
		/// business object dataset
		/// </summary>
		private readonly ColorantSetDS colorantSetDs;

		/// <summary>
		/// business object row
		/// </summary>
		private readonly ColorantSetDS.ColorantSetRow colorantSetRow;

		private bool isNew;


		/// <summary>
		/// Ingredients are cached ..
		/// </summary>
		private readonly ObservableCollectionSafe<IngredientImpl> ingredients = new ObservableCollectionSafe<IngredientImpl>();


		/// <summary>
		/// CalibrationSamples are cached ..
		/// </summary>
		private readonly ObservableCollectionSafe<SampleImpl> calibrationSamples = new ObservableCollectionSafe<SampleImpl>();

		

		#endregion


		#region Construction

		/// <summary>
		/// A new set gets a sequential OID and the POLYOLEFINE sub-industry. The row is added to
		/// the dataset before SetDefaultProperties, because that method returns early on an empty
		/// table.
		/// </summary>
		public ColorantSetImpl()
		{
			colorantSetDs = new ColorantSetDS();
			colorantSetRow = colorantSetDs.ColorantSet.NewColorantSetRow();
			colorantSetRow.ColorantSet_OID = SequentialGuidCreator.NewGuid();
			colorantSetRow.SubIndustry_OID = Selratia.Domain.Constants.SUB_INDUSTRY_GUID.POLYOLEFINE;
			ColorantSetDS.ColorantSet.AddColorantSetRow(colorantSetRow);

			SetDefaultProperties(colorantSetRow.SubIndustry_OID);
		}

		/// <summary>
		/// When the loaded dataset has no colorant set row, colorantSetRow stays null and the
		/// property accessors cannot be used.
		/// </summary>
		private ColorantSetImpl(Guid oid)
		{
			colorantSetDs = ColorantSets.GetColorantSetBo(oid);
			if (colorantSetDs.ColorantSet.Count > 0)
				colorantSetRow = colorantSetDs.ColorantSet[0];
		}

		private ColorantSetImpl(string clipboardXml)
		{
			// The pasted text is split on '|' and segments 1 to 4 are read by position. Segment 0
			// is not read. Text with fewer than five segments throws an IndexOutOfRangeException
			// here.
			var splitted = clipboardXml.Split('|');
			// Do not del next lines:
			// At the moment we don't need the list- and ExpertSystemAdminDS, but
			// when the csv-string doesn't find col and row values in the
			// following dataset name(s), the whole process will crash.
			StreamCompressor.DeCompressToDataSet<ColorantSetListDS>(splitted[1]);
			// Both of these results are thrown away. The calls stay so that the segment order and
			// the dataset decoding match the pasted data.
			StreamCompressor.DeCompressToDataSet<ExpertSystemAdminDS>(splitted[2]);
			
			colorantSetDs = StreamCompressor.DeCompressToDataSet<ColorantSetDS>(splitted[3]);
			if (colorantSetDs.ColorantSet.Count > 0)
				colorantSetRow = colorantSetDs.ColorantSet[0];

			var sampleBo = StreamCompressor.DeCompressToDataSet<SampleBO>(splitted[4]);

			// Samples from the pasted data go only into the in-memory CalibrationSamples list.
			// They are not added to colorantSetDs.
			foreach (SampleDS.SampleRow row in sampleBo.Sample)
			{
				var sample = new SampleImpl(sampleBo, row);
				// no registration at dataset (only standards get registered to the ColorantSetBo)
				CalibrationSamples.Add(sample);
			}

			// load ingredients
			foreach (ColorantSetDS.IngredientRow row in colorantSetDs.Ingredient)
			{
				var ingredient = new IngredientImpl(this, row.Ingredient_OID);
				ingredients.Add(ingredient);
			}
		}

		/// <summary>
		/// The passed dataset must contain at least one colorant set row, and it is used directly,
		/// not copied.
		/// </summary>
		public ColorantSetImpl(ColorantSetBO colorantSetBo)
		{
			colorantSetDs = colorantSetBo;
			colorantSetRow = colorantSetDs.ColorantSet[0];
		}

		public static ColorantSetImpl Load(Guid oid)
		{
			return new ColorantSetImpl(oid);
		}

		public static ColorantSetImpl Load(string clipboardXml)
		{
			return new ColorantSetImpl(clipboardXml);
		}

		/// <summary>
		/// Creates an ingredient named iname and a calibration sample named iname + "-sample" with
		/// DefaultThickness. It adds every measured spectrum to the sample and calculates the
		/// ingredient's optical data. The new sample dataset is returned through
		/// alsoModifiedSampleDs, so the caller can save it separately.
		/// </summary>
		public IngredientImpl AddIngredientFromCalibrationSpectrums(IList<SpectrumBO> calibrationSpectrums, string iname,
			SpectrumConditionsDS spectrumConditions, SampleBO backing, out SampleDS alsoModifiedSampleDs)
		{
			var newIngredient = IngredientImpl.CreateNew(this);
			newIngredient.Name = iname;

			var newSample = ColibriBusinessObjectFactory.CreateCalibrationSample();
			alsoModifiedSampleDs = newSample.SampleDS;

			newSample.Name = iname + "-sample";
			newSample.Thickness = DefaultThickness;

			// Only the first row of the backing sample is used, so backing must hold at least one
			// sample row.
			newSample.SampleRow.Backing_Sample_OID = backing.Sample[0].Sample_OID;

			newSample.SampleRow.SelectedCalibration = true;
			// add ingredient calibration reference to calibration sample
            newSample.SampleBO.IngredientCalibration.AddIngredientCalibrationRow(SequentialGuidCreator.NewGuid(), newIngredient.OID,
				newSample.SampleRow, string.Empty);

			// add spectrum conditions to the list
			var newSpectrumConditions = (SpectrumConditionsDS.SpectrumConditionsRow)((SpectrumConditionsImpl.SearchSameSpectrumCondition(spectrumConditions.SpectrumConditions[0].GetSpectrumConditionsKey()) ??
										  new SpectrumConditionsImpl(spectrumConditions.SpectrumConditions[0])).SpectrumConditionsRow);


			// Add to SampleMeas
			foreach (var spectrum in calibrationSpectrums)
			{
				// A spectrum with the same key as an earlier one replaces that measurement, so
				// duplicate spectra leave one entry.
				newSample.SpectrumMeasCollection.AddOrOverrideMeasurement(spectrum);
			}

			// update ingredient usage list 
            // also update IngredientCalibration through UpdateUsageList
			var calibSampleBO = (CalibrationSampleBO)newSample.SampleBO;
			// The target ingredient and the colorant set must be set before UpdateUsageList runs,
			// because that call also updates IngredientCalibration.
			calibSampleBO.TargetIngredientOID = newIngredient.IngredientRow.Ingredient_OID;
			// The calibration sample gets a new ColorantSetBO wrapper over this set's dataset, not
			// this object.
			calibSampleBO.ColorantSet = new ColorantSetBO(ColorantSetDS);

			// add it (as calibration sample) also to ingredient usage list
			calibSampleBO.UpdateUsageList(newSpectrumConditions);

			// create optical data preview for new ingredient
			var opticalDataImpl = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory
				.Create<Selratia.BusinessLayer.I_BL_DALTELIX_API.IOpticalData>();
		    // The constructor was used to set the ingredient image! This implicitly causes error during the optical data calc in first iteration
		    // but it is still used as a constructor - although it does not look pretty.
		    opticalDataImpl.Init(newIngredient.IngredientRow, newSpectrumConditions);

			// copy default values from reference binder:
			IngredientImpl defaultReferenceBinder = null;
			// Only the first ingredient marked IsDefaultBinder is used. Reading Ingredients here
			// can also fill the ingredient cache.
			foreach (IngredientImpl ingredientImpl in Ingredients)
				if (ingredientImpl.IsDefaultBinder)
				{
					defaultReferenceBinder = ingredientImpl;
					break;
				}

			// the following 6 lines of code are form OpticalDataImpl::SetDefaultIngredientPramsIgnoringPure
			// after this there are more changes to the parameters and options (see below)
			var defaultArray = new[] { true, true, true, true, false, false };
			bool useTransparent = true;
			bool useConcCorr = false;
			bool defaultIndex = true;
			double refractiveIndex = 1.485;

			if (defaultReferenceBinder != null && defaultReferenceBinder.IngredientRow != null)
			{
				ColorantSetDS.IngredientRow defaultBinder = defaultReferenceBinder.IngredientRow;
				useTransparent = defaultBinder.IsTransparent;
				useConcCorr = defaultBinder.IsConcCorr;
				var opticalDataSet = defaultBinder.GetOpticalDataRows();
				// The refractive index comes from the SURFACE_CORR entry of the binder's Br
				// spectrum string. Only the first optical data row is used, and an empty result
				// set throws here.
				if (!opticalDataSet[0].IsBrNull())
				{
					var brArray = SpectrumHelper.SpectrumStringToArray(opticalDataSet[0].Br);
					defaultIndex = opticalDataImpl.IsRefractiveIndexDefaultValues(brArray);
					refractiveIndex = brArray[(int) OPTICAL_DATA_BR_TYPE.SURFACE_CORR];
				}
			} else
			{
				Log.Warn("NO defaultBinder.IngredientRow! In AddIngredientFromCalibrationSpectrums -> using fix defaults!");
			}
			// For the PERFUME sub-industry the binder values are read again, with fixed fallbacks:
			// transparent defaults to true and concentration correction to false when there is no
			// binder row. The refractive index is forced to 1.0001 and defaultIndex to false, so
			// any surface-correction value read above is replaced.
			if (SubIndustryOID == SUB_INDUSTRY_GUID.PERFUME)
			{
				useTransparent = (defaultReferenceBinder == null || defaultReferenceBinder.IngredientRow == null) ||
                                defaultReferenceBinder.IngredientRow.IsTransparent;

				useConcCorr = defaultReferenceBinder != null && (defaultReferenceBinder.IngredientRow != null && defaultReferenceBinder.IngredientRow.IsConcCorr);

				defaultIndex = false; //for fontcorrection on if not all parameters are default values
				refractiveIndex = 1.0000 + 0.000100;
			}

            // Add all options of the calculation to the row - after that an update is no longer
            // available (because it is changed by the user interface).
		    var calcSettings = $"CalcParams: Thickness {newSample.Thickness}, transparent {useTransparent}, concCorr {useConcCorr}, defaultRefractiveI {defaultIndex}, refractiveIndex {refractiveIndex}";
            newIngredient.IngredientRow.Memo = calcSettings;
            Log.Info("Settings for optical data calculations " + calcSettings);

			// take the options and calculate the optical data for ingredient
            var parameters = new OpticalDataUserInput(defaultArray, useTransparent, false, useConcCorr, false, defaultIndex, refractiveIndex, OPTICAL_DATA_MODE.CALCULATE);

			// The stored flags come from the binder row when there is one. For PERFUME this keeps
			// the binder's IsTransparent even when useTransparent was computed differently.
			bool hasDefaultBinderRow = defaultReferenceBinder != null && defaultReferenceBinder.IngredientRow != null;
			newIngredient.IngredientRow.IsTransparent = hasDefaultBinderRow ? defaultReferenceBinder.IngredientRow.IsTransparent : useTransparent;
			newIngredient.IngredientRow.IsConcCorr = hasDefaultBinderRow ? defaultReferenceBinder.IngredientRow.IsConcCorr : useConcCorr;

			var binderColumn = new DataColumn { ColumnName = "Binder", DataType = typeof(double), AllowDBNull = true };
			calibSampleBO.Sample.Columns.Add(binderColumn);
			// The Binder column is added to the raw Sample table at runtime and set to 100 for the
			// only sample row. The calculation reads it from that table, so it must exist before
			// CalcOpticalDataVolumetricAndGravimetric runs.
			calibSampleBO.Sample[0]["Binder"] = 100.0; // Do not remove - way up in the source only the raw table is used.
			// add Calibration as optical data source to sample
			var solidrecipeRow = calibSampleBO.AddIngredientToSolidRecipe(newSample.SampleRow, newIngredient.IngredientRow);
			// The new ingredient makes up the whole solid recipe of its calibration sample, so
			// both concentrations are 100.
			solidrecipeRow.Concentration = 100; // Do not remove! see above
			solidrecipeRow.FormulationConcentration = 100; // Do not remove! see above

            Log.Info("CalcOpticalData first iteration");
			// The first pass runs as a new calculation. Only when it returns a non-empty error is
			// a second pass run in refine mode with the same sample, backing and parameters, and
			// an error from that pass ends the method with an ApplicationException.
			var error = opticalDataImpl.CalcOpticalDataVolumetricAndGravimetric(calibSampleBO, backing, parameters, OPTICAL_DATA_MODE.CALCULATE, ScientificEngineModel.SYSTELLAR, ColorantSetRow.GetOptDatMode());
            Log.Info("CalcOpticalData first iteration done");
			if (!string.IsNullOrEmpty(error))
			{
				Log.Warn("CalcOpticalData first iteration (newCalculation) got an error: " + error);
                Log.Info("Try second iteration with REFINE");
                var error2 = opticalDataImpl.CalcOpticalDataVolumetricAndGravimetric(calibSampleBO, backing, parameters, OPTICAL_DATA_MODE.REFINE, ScientificEngineModel.SYSTELLAR, ColorantSetRow.GetOptDatMode());
                Log.Info("CalcOpticalData second iteration done");
                if (!string.IsNullOrEmpty(error2))
				{
					Log.Warn("CalcOpticalData got an error (in 2nd iteration / refine): " + error2);

					throw new ApplicationException("Couldn't calculate the optical data (in 2nd iteration / refine)!\n" + error2);
				}
			}
			// The preview is copied only after the optical data has been calculated.
			newIngredient.ColorPreview = newSample.ColorPreview;

			return newIngredient;
		}

		#endregion



		#region BO general stuff:

		/// <summary>
		/// Identifier
		/// </summary>
		public override Guid OID
		{
			get { return ColorantSetOID; }
		}

		/// <summary>
		/// Save the colorantset:
		/// </summary>
		public override bool Save()
		{
			if (colorantSetDs != null)
			{
				SelratiaPersistenceManager.Instance.Save(colorantSetDs);

				IsNew = false;
			}
			return true;
		}

		/// <summary>
		/// Should the colorantset be added to the database
		/// </summary>
		public bool IsNew
		{
			[DebuggerStepThrough]
			get
			{
				return isNew;
			}
			[DebuggerStepThrough]
			set
			{
				isNew = value;
			}
		}

		#endregion

		#region General Properties:

		/// <summary>
		/// Unique identifier
		/// </summary>
		public Guid ColorantSetOID
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.ColorantSet_OID;
			}
		}

		/// <summary>
		/// name
		/// </summary>
		public string Name
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsNameNull()
					? String.Empty
					: colorantSetRow.Name;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.Name)
				{
					colorantSetRow.Name = value;
					Changed("Name");
				}
			}
		}

		/// <summary>
		/// Memo, is a string indicating information about the colorantset
		/// </summary>
		public string Memo
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsMemoNull()
					? String.Empty
					: colorantSetRow.Memo;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.Memo)
				{
					colorantSetRow.Memo = value;
					Changed("Memo");
				}
			}
		}

		/// <summary>
		/// Some informations when opening a colorantset for calibration.
		/// </summary>
		public string Info
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsInfoNull()
					? String.Empty
					: colorantSetRow.Info;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.Info)
				{
					colorantSetRow.Info = value;
					Changed("Info");
				}
			}
		}

		/// <summary>
		/// Activate colorantset
		/// </summary>
		public bool Status
		{
			[DebuggerStepThrough]
			get
			{
				return !colorantSetRow.IsStatusNull() && colorantSetRow.Status;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.Status)
				{
					colorantSetRow.Status = value;
					Changed("Status");
				}
			}
		}

		/// <summary>
		/// the importance of this colorantset compared to the others in a recipe creation process
		/// </summary>
		public int TranslationCode 
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsTranslationCodeNull()
					? 0
					: colorantSetRow.TranslationCode;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.TranslationCode)
				{
					colorantSetRow.TranslationCode = value;
					Changed("TranslationCode");
				}
			}
		}


		/// <summary>
		/// User can sort colorantsets by drag drop when listed in GUI. --> sortorder is saved in db
		/// </summary>
		public int SortOrder
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsSortOrderNull()
					? 0
					: colorantSetRow.SortOrder;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.SortOrder)
				{
					colorantSetRow.SortOrder = value;
					Changed("SortOrder");
				}
			}
		}

		/// <summary>
		/// used to preselect the recipe calculation type
		/// </summary>
		public FORMULATION_TYPE DefaultFormulationType
		{
			[DebuggerStepThrough]
			get
			{
				return (colorantSetRow.IsDefaultFormulationTypeNull())
					? 0
					: (FORMULATION_TYPE)colorantSetRow.DefaultFormulationType;
			}
			// The comparison casts the stored column. When the column is null, the typed row
			// accessor throws, so the first assignment to a null field goes through the row's
			// exception.
			[DebuggerStepThrough]
			set
			{
				if (value != (FORMULATION_TYPE) colorantSetRow.DefaultFormulationType)
				{
					colorantSetRow.DefaultFormulationType = (int) value;
					Changed("DefaultFormulationType");
				}
			}
		}

		/// <summary>
		/// is the colorantset transparent or not
		/// 
		/// For 'Thickness Dependency' Plastics
		/// </summary>
		public bool IsTransparent 
		{
			[DebuggerStepThrough]
			get
			{
				return !colorantSetRow.IsIsTransparentNull() && colorantSetRow.IsTransparent;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.IsTransparent)
				{
					colorantSetRow.IsTransparent = value;
					Changed("IsTransparent");
				}
			}
		}

		/// <summary>
		/// Default Substrate Thickness
		/// </summary>
		public double DefaultThickness 
		{
			[DebuggerStepThrough]
			get
			{
				// A null value reads as 1, and the same fallback applies to DefaultTiter.
				return colorantSetRow.IsDefaultThicknessNull()
					? 1
					: colorantSetRow.DefaultThickness;
			}
			[DebuggerStepThrough]
			set
			{
				// Values closer than 1e-7 count as equal, so no change is recorded. For example,
				// 1.00000005 after 1.0 is ignored.
				if (!(System.Math.Abs(value - colorantSetRow.DefaultThickness) < 0.0000001))
				{
					colorantSetRow.DefaultThickness = value;
					Changed("DefaultThickness");
				}
			}
		}

		/// <summary>
		/// default unit while calibrating
		/// </summary>
		public THICKNESS_UNIT DefaultThicknessUnit 
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsDefaultThicknessUnitNull()
					? 0
					: (THICKNESS_UNIT)colorantSetRow.DefaultThicknessUnit;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != (THICKNESS_UNIT) colorantSetRow.DefaultThicknessUnit)
				{
					colorantSetRow.DefaultThicknessUnit = (int) value;
					Changed("DefaultThicknessUnit");
				}
			}
		}

		/// <summary>
		/// Inital Colour Yield in Liquids, or any other special fields of paper
		/// </summary>
		public INK_DISPLAY_TYPE DefaultInkDisplayType 
		
		{
			[DebuggerStepThrough]
			get
			{
				// A null value reads as display type 1, not 0 as in the other enum properties.
				return colorantSetRow.IsDefaultInkDisplayTypeNull()
					? (INK_DISPLAY_TYPE) 1
					: (INK_DISPLAY_TYPE)colorantSetRow.DefaultInkDisplayType;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != (INK_DISPLAY_TYPE) colorantSetRow.DefaultInkDisplayType)
				{
					colorantSetRow.DefaultInkDisplayType = (int) value;
					Changed("DefaultInkDisplayType");
				}
			}
		}

		/// <summary>
		/// Is the colorantset based on opaqueness
		/// </summary>
		public bool IsOpaque
		{
			[DebuggerStepThrough]
			get
			{
				return !colorantSetRow.IsIsOpaqueNull() && colorantSetRow.IsOpaque;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.IsOpaque)
				{
					colorantSetRow.IsOpaque = value;
					Changed("IsOpaque");
				}
			}
		}

		/// <summary>
		/// In the colorantset used viscosity unit - only one is used since we have different colorantsets
		/// with diffrent viscosity units
		/// </summary>
		public VISCOSITY_UNIT DefaultViscosityUnit 
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsDefaultViscosityUnitNull()
					? 0
					: (VISCOSITY_UNIT)colorantSetRow.DefaultViscosityUnit;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != (VISCOSITY_UNIT) colorantSetRow.DefaultViscosityUnit)
				{
					colorantSetRow.DefaultViscosityUnit = (int) value;
					Changed("DefaultViscosityUnit");
				}
			}
		}

		/// <summary>
		/// default value (if we have tone modification, it will jumo there)
		/// 
		/// only in fibers relevant
		/// </summary>
		public double DefaultTiter 
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsDefaultTiterNull()
					? 1
					: colorantSetRow.DefaultTiter;
			}
			[DebuggerStepThrough]
			set
			{
				if (!(System.Math.Abs(value - colorantSetRow.DefaultTiter) < 0.0000001))
				{
					colorantSetRow.DefaultTiter = value;
					Changed("DefaultTiter");
				}
			}
		}

		/// <summary>
		/// Viscosity makes sense to be set in the colorantset, because it has the measure of 
		/// the colorantset carrier
		/// (amount of substrate that has to be mixed with one part 'normal recipe' - in percent)
		/// </summary>
		public bool HasViscosity
		{
			[DebuggerStepThrough]
			get
			{
				return !colorantSetRow.IsHasViscosityNull() && colorantSetRow.HasViscosity;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.HasViscosity)
				{
					colorantSetRow.HasViscosity = value;
					Changed("HasViscosity");
				}
			}
		}

		/// <summary>
		/// Solvent is the carrier of a colorantset - no viscosity!
		/// </summary>
		[Obsolete("Please use 'HasViscosity'")]
		public bool HasSolvent
		{
			[DebuggerStepThrough]
			get
			{
				// When the column is null, the value is taken from the sub-industry's viscosity
				// flag.
				return colorantSetRow.IsHasSolventNull()
					? SubIndustryTypeSafe.FromGuid(SubIndustryOID).HasViscosity
					// up to now viscosity and solvent doesn't differ
					: colorantSetRow.HasSolvent;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.HasSolvent)
				{
					colorantSetRow.HasSolvent = value;
					Changed("HasSolvent");
				}
			}
		}

		/// <summary>
		/// Guid of the industry where this colorantset can be used
		/// </summary>
		public Guid IndustryOID
		{
			[DebuggerStepThrough]
			get
			{ 
				// Null columns read as PLASTICS and POLYOLEFINE, matching the defaults of a new
				// set.
				return colorantSetRow.IsIndustry_OIDNull()
					? INDUSTRY_GUID.PLASTICS
					: colorantSetRow.Industry_OID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.Industry_OID)
				{
					colorantSetRow.Industry_OID = value;
					Changed("IndustryOID");
				}
			}
		}

		/// <summary>
		/// SubIndustryOID
		/// </summary>
		public Guid SubIndustryOID
		{
			[DebuggerStepThrough]
			get
			{ 
				return colorantSetRow.IsSubIndustry_OIDNull()
					? SUB_INDUSTRY_GUID.POLYOLEFINE
					: colorantSetRow.SubIndustry_OID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.SubIndustry_OID)
				{
					colorantSetRow.SubIndustry_OID = value;
					Changed("SubIndustry_OID");
				}
			}
		}

		/// <summary>
		/// The topcoat thickness is used for gloss and scattering calculation.
		/// But the clear coat effect is only for cars! From other industries we can't read this.
		/// </summary>
		public double TopcoatThickness
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsTopcoatThicknessNull()
						   ? 0.0
						   : colorantSetRow.TopcoatThickness;
			}
			[DebuggerStepThrough]
			set
			{
				if (!(System.Math.Abs(value - colorantSetRow.TopcoatThickness) < 0.0000001))
				{
					colorantSetRow.TopcoatThickness = value;
					Changed("TopcoatThickness");
				}
			}
		}

		public bool HasTechnicalBinder
		{
			[DebuggerStepThrough]
			get
			{
				return !colorantSetRow.IsHasTechnicalBinderNull() && colorantSetRow.HasTechnicalBinder;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.HasTechnicalBinder)
				{
					colorantSetRow.HasTechnicalBinder = value;
					Changed("HasTechnicalBinder");
				}
			}
		}

		public bool IsWorkWithDefaultWhite
		{
			[DebuggerStepThrough]
			get
			{
				return !colorantSetRow.IsWorkWithDefaultWhiteNull() && colorantSetRow.WorkWithDefaultWhite;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.WorkWithDefaultWhite)
				{
					colorantSetRow.WorkWithDefaultWhite = value;
					Changed("IsWorkWithDefaultWhite");
				}
			}
		}

		public bool IsWorkWithDefaultBlack
		{
			[DebuggerStepThrough]
			get
			{
				return !colorantSetRow.IsWorkWithDefaultBlackNull() && colorantSetRow.WorkWithDefaultBlack;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.WorkWithDefaultBlack)
				{
					colorantSetRow.WorkWithDefaultBlack = value;
					Changed("IsWorkWithDefaultBlack");
				}
			}
		}

        /// <summary>
        /// In the colorantset view the one can select different folders for colorantsets.
        /// The foldeOID represents the OID of a colorant set folders.
        /// This is only for organizational reason to get more structure. 
        /// </summary>
        public Guid FolderOID
		{
			[DebuggerStepThrough]
			get
			{
				// There is no null check, so a null Folder_OID column makes this read throw.
				return colorantSetRow.Folder_OID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.Folder_OID)
				{
					colorantSetRow.Folder_OID = value;
					Changed("FolderOID");
				}
			}
		}

		/// <summary>
		/// solvent name which is put into the data sheet
		/// </summary>
		public string SolventName
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsSolventNameNull()
					? String.Empty
					: colorantSetRow.SolventName;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.SolventName)
				{
					colorantSetRow.SolventName = value;
					Changed("SolventName");
				}
			}
		}

		/// <summary>
		/// name of the technical binder should be put into the data sheet
		/// </summary>
		public string TechnicalBinderName
		{
			[DebuggerStepThrough]
			get
			{
				return colorantSetRow.IsTechnicalBinderNameNull()
					? String.Empty
					: colorantSetRow.TechnicalBinderName;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != colorantSetRow.TechnicalBinderName)
				{
					colorantSetRow.TechnicalBinderName = value;
					Changed("TechnicalBinderName");
				}
			}
		}

		#region not supported properties

		public bool HasTiter
		{
			[DebuggerStepThrough]
			get { return colorantSetRow.SubIndustry_OID == SUB_INDUSTRY_GUID.FIBERS; }
		}

		public bool IsPlastics
		{
			[DebuggerStepThrough]
			get { return colorantSetRow.Industry_OID == INDUSTRY_GUID.PLASTICS; }
		}

		public bool IsInks
		{
			[DebuggerStepThrough]
			get { return colorantSetRow.Industry_OID == INDUSTRY_GUID.INKS; }
		}

		public bool IsPaintsCoatings
		{
			[DebuggerStepThrough]
			get { return colorantSetRow.Industry_OID == INDUSTRY_GUID.PAINTS_COATINGS; }
		}

		public bool IsFibers
		{
			[DebuggerStepThrough]
			get { return colorantSetRow.SubIndustry_OID == SUB_INDUSTRY_GUID.FIBERS; }
		}

		public bool HasSurfaceCorrection
		{
			[DebuggerStepThrough]
			get { return colorantSetRow.Industry_OID == INDUSTRY_GUID.PAINTS_COATINGS; }
		}

		#endregion

		#endregion

		#region Ingredients:

		/// <summary>
		/// Enumerate over all ingredients
		/// </summary>
		public ObservableCollection<IngredientImpl> Ingredients
		{
			get
			{
				// The cache is filled only when it is empty and the dataset has ingredient rows.
				// After that, rows added to the dataset do not show up here unless the cache is
				// cleared.
				if (ingredients.Count == 0 &&
					colorantSetDs != null &&
					colorantSetDs.Ingredient.Rows.Count > 0)
				{
					foreach (ColorantSetDS.IngredientRow row in colorantSetDs.Ingredient)
					{
						var ingredient = new IngredientImpl(this, row.Ingredient_OID);
						ingredients.Add(ingredient);
					}
				}
				return ingredients;
			}
		}

		public IEnumerator<IIngredient> GetIngredientEnum(IngredientType type, IngredientColor color)
		{
			return GetIngredientEnum(false, type, color);
		}

		public IIngredient GetIngredientByProductCode(string productCode)
		{
			// SingleOrDefault throws when two ingredients share the same non-empty product code.
			// An empty code never matches.
			return Ingredients.SingleOrDefault(i => !string.IsNullOrEmpty(i.ProductCode) && i.ProductCode == productCode);
		}

		/// <summary>
		/// Enumerate over all ingredients
		/// </summary>
		public IEnumerator<IIngredient> IngredientEnum
		{
			get
			{
				return GetIngredientEnum(
					true,
					IngredientType.Pigment,
					IngredientColor.All);
			}
		}

		/// <summary>
		/// Gibt alle Ingredients zurück
		/// </summary>
		/// <param name="all"></param>
		/// <param name="type"></param>
		/// <param name="color"></param>
		/// <returns></returns>
		private IEnumerator<IIngredient> GetIngredientEnum(
			bool all,
			IngredientType type,
			IngredientColor color)
		{
			IList<IIngredient> ingredientlst = new List<IIngredient>();
			IEnumerator tables = ColorantSetDS.Ingredient.GetEnumerator();
			if (tables != null)
			{
				while (tables.MoveNext())
				{
					var row = (ColorantSetDS.IngredientRow) tables.Current;
					if (((DataRow) row).RowState != DataRowState.Deleted)
					{
						if (all ||
						    (!row.IsIngredientTypeNull() && row.IngredientType == (int) type && row.IsIngredientColor(color)))
						{
							ingredientlst.Add(new IngredientImpl(this, row.Ingredient_OID));
						}
					}
				}
			}
			return ingredientlst.GetEnumerator();
		}

		/// <summary>
		/// lookup ingredient
		/// </summary>
		/// <param name="ingredientOid"></param>
		/// <returns></returns>
		public IIngredient GetIngredient(Guid ingredientOid)
		{
			var enumerator = IngredientEnum;
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.OID == ingredientOid)
					return enumerator.Current;
			}
			return null;
		}

		#endregion

		#region Samples:

		/// <summary>
		/// Calibration samples
		/// </summary>
		public ObservableCollection<SampleImpl> CalibrationSamples
		{
			get { return calibrationSamples; }
		}

		#endregion

		#region Default Properties

		/// <summary>
		/// Setzen der Default Properties auf ColorantSetImpl.colorantSetRow
		/// 
		/// Die meisten könnten gestzt bleiben, aber eine Reihe sind
		/// nicht für die neue Industry "Food" gültig.
		/// 
		/// Z.B. Hatte "Metal Flakes" für Food keinen Sinn (hier
		/// konnte man aber nichts gegen machen!), jetzt ist das
		/// unter SubIndustries (s.u.) nun geregelt.
		/// </summary>
		private void SetDefaultProperties(Guid subIndustryOid)
		{
			// if no colorantset exists, do not go though it:
			if (colorantSetDs.ColorantSet.Count == 0)
				return;

			SubIndustryTypeSafe subIndustryType = Selratia.Domain.Constants.SubIndustryTypeSafe.FromGuid(subIndustryOid);
			var industryGuid = subIndustryType.Industry().IndustryGuid;

			colorantSetRow.Industry_OID = industryGuid;
			colorantSetRow.SubIndustry_OID = subIndustryOid;
			if (colorantSetRow.IsNameNull())
				colorantSetRow.Name = subIndustryType.DisplayName; // eigentlich ist die Name-Gui-Property veraltet (nur nicht aus Db!)
			if(colorantSetRow.IsDefaultThicknessNull())
				colorantSetRow.DefaultThickness = subIndustryType.DefaultThickness;
			if (colorantSetRow.IsDefaultThicknessUnitNull())
				colorantSetRow.DefaultThicknessUnit = (int)subIndustryType.DefaultThicknessUnit.UnitEnum;
			if (colorantSetRow.IsDefaultFormulationTypeNull())
				colorantSetRow.DefaultFormulationType = (int)FORMULATION_TYPE.TONE_AND_MODIFICATION;
			if (colorantSetRow.IsDefaultTiterNull())
				colorantSetRow.DefaultTiter = subIndustryType.DefaultTiter;
			if (colorantSetRow.IsHasViscosityNull())
				colorantSetRow.HasViscosity = subIndustryType.HasViscosity;
			if (colorantSetRow.IsHasTechnicalBinderNull())
				colorantSetRow.HasTechnicalBinder = subIndustryType.CanHaveTechnicalBinder;
			if (colorantSetRow.IsTopcoatThicknessNull())
				colorantSetRow.TopcoatThickness = subIndustryType.DefaultTopcoatThickness;
			if (colorantSetRow.IsWorkWithDefaultWhiteNull())
				colorantSetRow.WorkWithDefaultWhite = true;
			if (colorantSetRow.IsWorkWithDefaultBlackNull())
				colorantSetRow.WorkWithDefaultBlack = true;
		}

		#endregion

		#region Impelmentations

		public override DataRowState RowState
		{
			get
			{
				return ColorantSetRow.RowState;
			}
		}

		/// <summary>
		/// colorantSetRow
		/// </summary>
		public ColorantSetDS.ColorantSetRow ColorantSetRow
		{
			// The row is looked up by OID on each read, so it can differ from the cached
			// colorantSetRow once that row is removed from the table.
			get
			{
				return colorantSetDs.ColorantSet.FindByColorantSet_OID(OID);
			}
		}

		/// <summary>
		/// colorantSetDS
		/// </summary>
		public ColorantSetDS ColorantSetDS
		{
			get
			{
				return colorantSetDs;
			}
		}

		#endregion
	}

	#endregion
}
