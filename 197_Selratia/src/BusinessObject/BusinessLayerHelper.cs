/*
 * Compares and converts spectrum measurement conditions held in several typed DataSets.
 * ValidateSpectrumConditionsWarningLevel ranks how two conditions differ, with LEVEL_0 for a full
 * match and higher levels for bigger differences. GetBestSpectrumConditionLevel keeps the lowest
 * level found across a sample's spectra. IsSpectrumConditionCompatible accepts a pair whose level
 * is at or below a given limit. The conversion methods copy conditions rows field by field from
 * sample, spectrum or colorant set data into fresh SpectrumConditionsDS or SpectrumDS tables, and
 * GetSpectrumFormat maps a value count to a format.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Matching;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Spectrometer;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Services;

namespace Selratia.BusinessObject
{
  /// <summary>
  /// Stateless: every member is static and works only on its arguments and on datasets it creates
  /// itself.
  /// </summary>
  public static class BusinessLayerHelper
  {
    /// <summary>
    /// Returns the lowest warning level found between the given conditions and the conditions of
    /// any live spectrum attached to the sample, walking sample-spectrum links and then their
    /// spectra.
    /// </summary>
    public static SPECTRUM_COMPATIBILITY_WARNING GetBestSpectrumConditionLevel(SampleDS.SampleRow sampleRow, SpectrumConditionsDS.SpectrumConditionsRow specCondRow, IInstrumentTypeService instrumentTypeService)
    {
      // Converted once, outside the loops, so every spectrum is compared against the same row.
      var compareConditionsRow =  SpectrumConditionsBO.ToSpectrumConditionsRow(specCondRow);
      // LEVEL_10 is the value returned when the sample has no live spectra; each comparison can
      // only lower it.
      var result = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
      foreach (var ssRow in sampleRow.GetSample_SpectrumRows())
      {
        // Deleted rows are skipped because reading a deleted DataRow's current values throws.
        if (ssRow.RowState != DataRowState.Deleted)
        {
          foreach (var spRow in ssRow.GetSpectrumRows())
          {
            if (spRow.RowState != DataRowState.Deleted)
            {
              var localResult = GetSpectrumConditionsWarningLevel(spRow.SpectrumConditionsRow, compareConditionsRow, instrumentTypeService);
              // Relies on the enum's numeric order: a lower level replaces the current best. For
              // example, spectra scoring LEVEL_3 and then LEVEL_1 leave LEVEL_1.
              if (localResult < result)
              {
                result = localResult;
              }
            }
          }
        }
      }
      return result;
    }
    
    /// <summary>
    /// Returns a new SpectrumConditionsDS holding a copy of the row in spectrumConditions whose OID
    /// matches; the input dataset is not modified.
    /// </summary>
    public static SpectrumConditionsDS FillSpectrumConditions(Guid spectrumConditionsOid, SpectrumConditionsDS spectrumConditions)
     {

       SpectrumConditionsDS scDS = new SpectrumConditionsDS();

       // find the right row
       DataView dataView = new DataView(spectrumConditions.SpectrumConditions);
       // The OID is written as a quoted string literal in the DataView filter expression, using
       // Guid.ToString's hyphenated form.
       var filter = "SpectrumConditions_OID = '" + spectrumConditionsOid.ToString() + "'";
       dataView.RowFilter = filter;
       // CurrentRows excludes deleted rows, so a deleted conditions row with this OID is not
       // found.
       dataView.RowStateFilter = DataViewRowState.CurrentRows;

       // just cast, so we have the right type
       SpectrumConditionsDS.SpectrumConditionsRow sample_scRow = dataView[0].Row as SpectrumConditionsDS.SpectrumConditionsRow;

       // The first matching row is used. At least one row must match, because indexing an empty
       // DataView throws before this check. The null check catches a row that is not of the typed
       // row class.
       if (sample_scRow == null)
       {
         throw new ApplicationException("Fatal Error: Null Reference Exception");
       }

       // copy it over into a spectrumDS
       try
       {
         // Null optional text columns become empty strings and a null CutOff becomes 0 before they
         // are passed to the generated add method. If the add raises ConstraintException, that
         // exception is swallowed and the returned dataset has no row.
         scDS.SpectrumConditions.AddSpectrumConditionsRow(sample_scRow.SpectrumConditions_OID,
                                                          sample_scRow.Mode, 
                                                          sample_scRow.Geometry, 
                                                          sample_scRow.Specular, 
                                                          sample_scRow.FirstValue, 
                                                          sample_scRow.Step, 
                                                          sample_scRow.ValuesCount, 
                                                          sample_scRow.XUnit, 
                                                          sample_scRow.YUnit, 
                                                          sample_scRow.Origin, 
                                                          ((sample_scRow.IsInstrumentSupplierNull()) ? "" : sample_scRow.InstrumentSupplier),
                                                          ((sample_scRow.IsInstrumentTypeNull()) ? "" : sample_scRow.InstrumentType),
                                                          ((sample_scRow.IsInstrumentSerialNumberNull()) ? "" : sample_scRow.InstrumentSerialNumber),
                                                          ((sample_scRow.IsOriginInfoNull()) ? "" : sample_scRow.OriginInfo),
                                                          ((sample_scRow.IsApertureNull()) ? "" : sample_scRow.Aperture),
                                                          ((sample_scRow.IsCutOffNull()) ? 0 : sample_scRow.CutOff),
                                                          (int)sample_scRow.GetBandpassCorrectedState()
                                                          );
       }
       catch (ConstraintException)
       {
 
       }
       catch (NullReferenceException ex)
       {
         // The NullReferenceException is rethrown wrapped, with the original kept as the inner
         // exception.
         throw new ApplicationException("Fatal Error: Null Reference Exception", ex);
       }
       return scDS;
     }
     
    /// <summary>
    /// Row overload: delegates to the row's own GetSpectrumConditionsWarningLevel and passes no
    /// geometry option.
    /// </summary>
    public static SPECTRUM_COMPATIBILITY_WARNING GetSpectrumConditionsWarningLevel(ISpectrumConditionsRow targetRow, ISpectrumConditionsRow compareRow, IInstrumentTypeService instrumentTypeService)
    {
      return targetRow.GetSpectrumConditionsWarningLevel(compareRow, instrumentTypeService);
    }

     /// <summary>
     /// Interface overload: unwraps both sides to their rows and passes includeCompatibleGeometries
     /// through, which defaults to true.
     /// </summary>
     public static SPECTRUM_COMPATIBILITY_WARNING GetSpectrumConditionsWarningLevel(ISpectrumConditions targetConditions, ISpectrumConditions compareConditions, IInstrumentTypeService instrumentTypeService, bool includeCompatibleGeometries = true)
     {
       return targetConditions.SpectrumConditionsRow.GetSpectrumConditionsWarningLevel(compareConditions.SpectrumConditionsRow, instrumentTypeService, includeCompatibleGeometries);
     }

     /// <summary>
     /// Ranks the difference by checking properties in a fixed priority order and returning at the
     /// first mismatch. Mode gives LEVEL_10, geometry LEVEL_5, D8 specular LEVEL_4, instrument type
     /// LEVEL_3, range values LEVEL_2, and aperture or serial number LEVEL_1. Reordering the checks
     /// changes which level is returned when several properties differ. An identical OID
     /// short-circuits to LEVEL_0.
     /// </summary>
     public static SPECTRUM_COMPATIBILITY_WARNING ValidateSpectrumConditionsWarningLevel(ISpectrumConditions targetConditions, ISpectrumConditions compareConditions, IInstrumentTypeService instrumentTypeService)
    {
      // ReSharper disable PossibleNullReferenceException, RedundantTernaryExpressionWarning)
      if (targetConditions.OID == compareConditions.OID)
        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
      
      // singles wavelenghts
      if (targetConditions.Mode != compareConditions.Mode)
        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10; 
      
      // reflectance vs transmission
      if (targetConditions.Geometry != compareConditions.Geometry)
        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_5;

      // both targetConditions and compareConditions are gemetry d8: testing specular:  
      if (targetConditions.Geometry == GeometryType.GEOMETRY_D8.Code)
      {
        // Geometries are already equal here, so testing the target alone covers both sides. If
        // either Specular is null, the check passes only when both are null; otherwise the two
        // values must be equal.
        var localCheck = ((targetConditions.IsSpecularNull() || compareConditions.IsSpecularNull())
                            ? ((targetConditions.IsSpecularNull() != compareConditions.IsSpecularNull()) ? false : true)
                            : (targetConditions.Specular == compareConditions.Specular));
        if (!localCheck)
          return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_4;
      }

      // Only instrument types (meas and inst type) that can never be matched are considered not compatible.
      if (targetConditions.IsInstrumentTypeNull() || compareConditions.IsInstrumentTypeNull())
      {
        // Exactly one null instrument type gives LEVEL_3; both null passes this check.
        if (targetConditions.IsInstrumentTypeNull() != compareConditions.IsInstrumentTypeNull())
          return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_3;
      }
      else if (targetConditions.InstrumentType != compareConditions.InstrumentType)
      {
        // The service is cast to the concrete InstrumentTypeService, so passing another
        // implementation throws InvalidCastException. Differing types return LEVEL_3 when
        // GetMatchPoints reports more than zero; otherwise they fall through to the range checks.
        if (((InstrumentTypeService)instrumentTypeService).GetMatchPoints(targetConditions.InstrumentType, compareConditions.InstrumentType) > 0)
          return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_3;
      }
      
      // CutOff, ValuesCount, Step and FirstValue share one null-aware rule: both null or both
      // equal passes, and exactly one null fails. All four are evaluated before the combined
      // decision.
      var cutOffCheck = true;
      if (targetConditions.IsCutOffNull() || compareConditions.IsCutOffNull())
      {
        if (targetConditions.IsCutOffNull() != compareConditions.IsCutOffNull())
          cutOffCheck = false;
      }
      else
        cutOffCheck = (targetConditions.CutOff == compareConditions.CutOff ? true : false);
      
      var countCheck = true;
      if (targetConditions.IsValuesCountNull() || compareConditions.IsValuesCountNull())
      {
        if (targetConditions.IsValuesCountNull() != compareConditions.IsValuesCountNull())
          countCheck = false;
      }
      else
        countCheck = (targetConditions.ValuesCount == compareConditions.ValuesCount ? true : false);
      
      var stepCheck = true;
      if (targetConditions.IsStepNull() || compareConditions.IsStepNull())
      {
        if (targetConditions.IsStepNull() != compareConditions.IsStepNull())
          stepCheck = false;
      }
      else
        stepCheck = (targetConditions.Step == compareConditions.Step ? true : false);
      
      var firstValueCheck = true;
      if (targetConditions.IsFirstValueNull() || compareConditions.IsFirstValueNull())
      {
        if (targetConditions.IsFirstValueNull() != compareConditions.IsFirstValueNull())
          firstValueCheck = false;
      }
      else
        firstValueCheck = (targetConditions.FirstValue == compareConditions.FirstValue ? true : false);
      
      // Any failed range check gives LEVEL_2. For example, conditions identical except for Step 10
      // versus 20 return LEVEL_2, even if their apertures also differ, because aperture is checked
      // later.
      if (!cutOffCheck || !firstValueCheck || !countCheck || !stepCheck)
        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_2;
      
      // Aperture follows the same null-aware rule; a one-sided null or a different value gives
      // LEVEL_1.
      if (targetConditions.IsApertureNull() || compareConditions.IsApertureNull())
      {
        if (targetConditions.IsApertureNull() != compareConditions.IsApertureNull())
          return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
      }
      else if (targetConditions.Aperture != compareConditions.Aperture)
        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
      
      // Do not check orgin here since it is applied for reformat measurement files. 
     
      if (targetConditions.IsInstrumentSerialNumberNull() || compareConditions.IsInstrumentSerialNumberNull())
      {
        // Serial number uses the same rule and also yields LEVEL_1, so a different instrument unit
        // ranks like a different aperture.
        if (targetConditions.IsInstrumentSerialNumberNull() != compareConditions.IsInstrumentSerialNumberNull())
          return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
      }
      else if (targetConditions.InstrumentSerialNumber != compareConditions.InstrumentSerialNumber)
        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
     
      // Reached only when every compared property matches. Supplier, OriginInfo, units and
      // bandpass state are never compared, so differences in them still give LEVEL_0.
      return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
      //ReSharper restore PossibleNullReferenceException, RedundantTernaryExpressionWarning)
    }
    
    #region conversions between SampleDS.Sample_SpectrumRow (SpectrumCondiitionRow) and ColorantSetDS.OpticalData (CalibrationSpectrum) and SpectrumDS.Spectrum (Spectrum)

    /// <summary>
    /// Converts a SpectrumConditionsRow from SpectrumDS to SpectrumConditionsRow in SpectrumConditionsDS
    /// </summary>
    /// <param name="spectrumSpecCondRow"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS.SpectrumConditionsRow GetSpecCondSpecCondRow(this SpectrumDS.SpectrumConditionsRow spectrumSpecCondRow)
    {
      // Builds the row in a new, separate SpectrumConditionsDS; the returned row is already added
      // to that dataset's table. Arguments are positional and must follow the generated add
      // method's parameter order. Nullable columns are read without null checks, so a DBNull in
      // any of them makes the typed property throw.
      var result = (new SpectrumConditionsDS()).SpectrumConditions.AddSpectrumConditionsRow( 
                                                            spectrumSpecCondRow.SpectrumConditions_OID, 
                                                            spectrumSpecCondRow.Mode, 
                                                            spectrumSpecCondRow.Geometry, 
                                                            spectrumSpecCondRow.Specular, 
                                                            spectrumSpecCondRow.FirstValue, 
                                                            spectrumSpecCondRow.Step, 
                                                            spectrumSpecCondRow.ValuesCount, 
                                                            spectrumSpecCondRow.XUnit, 
                                                            spectrumSpecCondRow.YUnit, 
                                                            spectrumSpecCondRow.Origin, 
                                                            spectrumSpecCondRow.InstrumentSupplier, 
                                                            spectrumSpecCondRow.InstrumentType, 
                                                            spectrumSpecCondRow.InstrumentSerialNumber, 
                                                            spectrumSpecCondRow.OriginInfo, 
                                                            spectrumSpecCondRow.Aperture, 
                                                            spectrumSpecCondRow.CutOff,
                                                            (int)spectrumSpecCondRow.GetBandpassCorrectedState()
                                                           );
      return result;
    }
    
    /// <summary>
    /// Converts a SpectrumConditionsRow from SpectrumConditionsDS to SpectrumConditionsRow in SpectrumDS 
    /// </summary>
    /// <param name="spectrumCondSpecCondRow"></param>
    /// <returns></returns>
    public static SpectrumDS.SpectrumConditionsRow GetSpectrumSpecCondRow(this SpectrumConditionsDS.SpectrumConditionsRow spectrumCondSpecCondRow)
    {
      // Opposite direction of the conversion above, with the same field order, into a fresh
      // SpectrumDS. Here too the nullable text columns and CutOff must hold values, because they
      // are read directly.
      var result = (new SpectrumDS()).SpectrumConditions.AddSpectrumConditionsRow(
        spectrumCondSpecCondRow.SpectrumConditions_OID,
        spectrumCondSpecCondRow.Mode,
        spectrumCondSpecCondRow.Geometry,
        spectrumCondSpecCondRow.Specular,
        spectrumCondSpecCondRow.FirstValue,
        spectrumCondSpecCondRow.Step,
        spectrumCondSpecCondRow.ValuesCount,
        spectrumCondSpecCondRow.XUnit,
        spectrumCondSpecCondRow.YUnit,
        spectrumCondSpecCondRow.Origin,
        spectrumCondSpecCondRow.InstrumentSupplier,
        spectrumCondSpecCondRow.InstrumentType,
        spectrumCondSpecCondRow.InstrumentSerialNumber,
        spectrumCondSpecCondRow.OriginInfo,
        spectrumCondSpecCondRow.Aperture,
        spectrumCondSpecCondRow.CutOff,
        (int)spectrumCondSpecCondRow.GetBandpassCorrectedState()
      );
      return result;
    }
    /// <summary>
    /// Converts a SpectrumConditionsRow from ColorantSetDS to SpectrumConditionsRow in SpectrumConditionsDS
    /// </summary>
    /// <param name="colorantSetSpecCondRow"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS.SpectrumConditionsRow GetSpecCondSpecCondRow(ColorantSetDS.SpectrumConditionsRow colorantSetSpecCondRow)
    {
      // Same field-by-field copy for a colorant set row. Each call creates its own dataset, so
      // rows from separate calls never share a table.
      var result = (new SpectrumConditionsDS()).SpectrumConditions.AddSpectrumConditionsRow(colorantSetSpecCondRow.SpectrumConditions_OID,
                                                            colorantSetSpecCondRow.Mode,
                                                            colorantSetSpecCondRow.Geometry,
                                                            colorantSetSpecCondRow.Specular,
                                                            colorantSetSpecCondRow.FirstValue,
                                                            colorantSetSpecCondRow.Step,
                                                            colorantSetSpecCondRow.ValuesCount,
                                                            colorantSetSpecCondRow.XUnit,
                                                            colorantSetSpecCondRow.YUnit,
                                                            colorantSetSpecCondRow.Origin,
                                                            colorantSetSpecCondRow.InstrumentSupplier,
                                                            colorantSetSpecCondRow.InstrumentType,
                                                            colorantSetSpecCondRow.InstrumentSerialNumber,
                                                            colorantSetSpecCondRow.OriginInfo,
                                                            colorantSetSpecCondRow.Aperture,
                                                            colorantSetSpecCondRow.CutOff,
                                                            (int)colorantSetSpecCondRow.GetBandpassCorrectedState());
      return result;
    }
    /// <summary>
    /// Converts a SpectrumConditionsRow from SampleDS to SpectrumConditionsRow in SpectrumConditionsDS
    /// </summary>
    /// <param name="sampleSpecCondRow"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS.SpectrumConditionsRow GetSpecCondSpecCondRow(SampleDS.SpectrumConditionsRow sampleSpecCondRow)
    {
      // Sample version of the same copy. Nullable columns must hold values, and each call
      // allocates a new dataset for the single row.
      var result = (new SpectrumConditionsDS()).SpectrumConditions.AddSpectrumConditionsRow(sampleSpecCondRow.SpectrumConditions_OID,
                                                            sampleSpecCondRow.Mode,
                                                            sampleSpecCondRow.Geometry,
                                                            sampleSpecCondRow.Specular,
                                                            sampleSpecCondRow.FirstValue,
                                                            sampleSpecCondRow.Step,
                                                            sampleSpecCondRow.ValuesCount,
                                                            sampleSpecCondRow.XUnit,
                                                            sampleSpecCondRow.YUnit,
                                                            sampleSpecCondRow.Origin,
                                                            sampleSpecCondRow.InstrumentSupplier,
                                                            sampleSpecCondRow.InstrumentType,
                                                            sampleSpecCondRow.InstrumentSerialNumber,
                                                            sampleSpecCondRow.OriginInfo,
                                                            sampleSpecCondRow.Aperture,
                                                            sampleSpecCondRow.CutOff,
                                                            (int)sampleSpecCondRow.GetBandpassCorrectedState());
      return result;
    }

    #endregion
      
    public static bool IsSpectrumConditionCompatible(SpectrumConditionsDS.SpectrumConditionsRow targetRow, SpectrumConditionsDS.SpectrumConditionsRow compareRow, SPECTRUM_COMPATIBILITY_WARNING warningLevel, IInstrumentTypeService instrumentTypeService)
    {
      // Wraps both rows in SpectrumConditionsImpl so that the interface overload below can compare
      // them.
      return IsSpectrumConditionCompatible(new SpectrumConditionsImpl(targetRow), new SpectrumConditionsImpl(compareRow), warningLevel, instrumentTypeService);
    }
    
    public static bool IsSpectrumConditionCompatible(ISpectrumConditions targetSpectrumConditions, ISpectrumConditions compareSpectrumConditions, SPECTRUM_COMPATIBILITY_WARNING spectrumCompatibilityWarning, IInstrumentTypeService instrumentTypeService)
    {
      // Compatibility comes from GetSpectrumConditionsWarningLevel with compatible geometries
      // included, not from ValidateSpectrumConditionsWarningLevel.
      var result = GetSpectrumConditionsWarningLevel(targetSpectrumConditions, compareSpectrumConditions, instrumentTypeService, includeCompatibleGeometries:true);
      var warningLevel = (int)spectrumCompatibilityWarning;
      // Compares the enum values as integers: a pair is compatible when its level's value is at or
      // below the allowed one. For example, an allowed level of value 2 accepts a computed value
      // of 1 and rejects 3.
      if ((int)result <= warningLevel)
        return true;
      else
        return false;
    }
    
    /// <summary>
    /// Converts SampleDS.SpectrumConditionsDataTable (which is distinct) to SpectrumConditionsDS (which is not)
    /// </summary>
    /// <param name="sample"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS GetSpectrumConditions(SampleDS sample)
    {
      // Guid.Empty means no OID filter, so every conditions row of the sample is copied.
      return GetSpectrumConditions(sample, Guid.Empty, false);
    }
    
    /// <summary>
    /// Converts SampleDS.SpectrumConditionsDataTable (which is distinct) to SpectrumConditionsDS (which is not)
    /// </summary>
    /// <param name="sample"></param>
    /// <param name="overWhiteOnly"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS GetSpectrumConditions(SampleDS sample, bool overWhiteOnly)
    {
      // Unfiltered by OID; when overWhiteOnly is true, only the over-white conditions are copied.
      return GetSpectrumConditions(sample, Guid.Empty, overWhiteOnly);
    }
    
    /// <summary>
    /// Converts SampleDS.SpectrumConditionsDataTable (which is distancinct) to SpectrumConditionsDS (which is not)
    /// You may optionaly specify what spectrumConditions you want
    /// </summary>
    /// <param name="sample"></param>
    /// <param name="spectrumConditionsOid"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS GetSpectrumConditions(SampleDS sample, Guid spectrumConditionsOid)
    {
      // Copies only the row with the given OID, or returns an empty dataset if no row has it.
      return GetSpectrumConditions(sample, spectrumConditionsOid, false);
    }
    
    /// <summary>
    /// Converts SampleDS.SpectrumConditionsDataTable to SpectrumConditionsDS (which is not)
    /// You may optionaly specify what spectrumConditions you want to the function
    /// You might also request that only the overWhite spectrumsConditions should be included
    /// </summary>
    /// <param name="sample"></param>
    /// <param name="spectrumConditionsOid"></param>
    /// <param name="overWhiteOnly"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS GetSpectrumConditions(SampleDS sample, Guid spectrumConditionsOid, bool overWhiteOnly)
    {
      // A null sample gives null rather than an empty dataset.
      if (sample == null) return null;

      var result = new SpectrumConditionsDS();
      // overWhiteOnly switches the source from the sample's SpectrumConditions table to
      // sample.Sample.OverWhiteSpectrumConditions; both are read by index below.
      var spectrumConditions = overWhiteOnly ? sample.Sample.OverWhiteSpectrumConditions : sample.SpectrumConditions;
      var scCount = spectrumConditions.Count;

      for (int j = 0; j < scCount; j++)
      {
        SampleDS.SpectrumConditionsRow scRow = spectrumConditions[j];

        // Guid.Empty acts as a wildcard; any other value keeps only rows with exactly that OID.
        if ((spectrumConditionsOid == Guid.Empty) || (spectrumConditionsOid == scRow.SpectrumConditions_OID))
        { 
          try
          {
            // Null optional text becomes empty strings and a null CutOff becomes 0, so the copies
            // carry no nulls in these columns. A ConstraintException, such as a duplicate key if
            // the table defines one, is swallowed: that row is skipped and the copying continues.
            result.SpectrumConditions.AddSpectrumConditionsRow(scRow.SpectrumConditions_OID,
                                                            scRow.Mode,
                                                            scRow.Geometry,
                                                            scRow.Specular,
                                                            scRow.FirstValue,
                                                            scRow.Step,
                                                            scRow.ValuesCount,
                                                            scRow.XUnit,
                                                            scRow.YUnit,
                                                            scRow.Origin,
                                                            ((scRow.IsInstrumentSupplierNull()) ? "" : scRow.InstrumentSupplier),
                                                            ((scRow.IsInstrumentTypeNull()) ? "" : scRow.InstrumentType),
                                                            ((scRow.IsInstrumentSerialNumberNull()) ? "" : scRow.InstrumentSerialNumber),
                                                            ((scRow.IsOriginInfoNull()) ? "" : scRow.OriginInfo),
                                                            ((scRow.IsApertureNull()) ? "" : scRow.Aperture),
                                                            ((scRow.IsCutOffNull()) ? 0 : scRow.CutOff),
                                                            (int)scRow.GetBandpassCorrectedState()
                                                          );
          }
          catch (ConstraintException)
          {

          }
          catch (NullReferenceException ex)
          {
            // Wrapped in the same way as in FillSpectrumConditions, so callers see
            // ApplicationException with the cause kept as the inner exception.
            throw new ApplicationException("Fatal Error: Null Reference Exception", ex);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Converts SpectrumDS.SpectrumConditionsDataTable (which is distinct) to SpectrumConditionsDS (which is not)
    /// You may optionaly specify what spectrumConditions you want to the function
    /// </summary>
    /// <param name="spectrum"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS GetSpectrumConditions(SpectrumDS spectrum)
    {
      // Copies every row of the spectrum's conditions table, with the same null substitution and
      // the same skip on ConstraintException as the sample version. There is no OID or over-white
      // filter.
      var result = new SpectrumConditionsDS();
      var scCount = spectrum.SpectrumConditions.Count;

      for (int j = 0; j < scCount; j++)
      {
        SpectrumDS.SpectrumConditionsRow scRow = spectrum.SpectrumConditions[j];
        try 
        {
          result.SpectrumConditions.AddSpectrumConditionsRow(scRow.SpectrumConditions_OID,
                                                          scRow.Mode,
                                                          scRow.Geometry,
                                                          scRow.Specular,
                                                          scRow.FirstValue,
                                                          scRow.Step,
                                                          scRow.ValuesCount,
                                                          scRow.XUnit,
                                                          scRow.YUnit,
                                                          scRow.Origin,
                                                          ((scRow.IsInstrumentSupplierNull()) ? "" : scRow.InstrumentSupplier),
                                                          ((scRow.IsInstrumentTypeNull()) ? "" : scRow.InstrumentType),
                                                          ((scRow.IsInstrumentSerialNumberNull()) ? "" : scRow.InstrumentSerialNumber),
                                                          ((scRow.IsOriginInfoNull()) ? "" : scRow.OriginInfo),
                                                          ((scRow.IsApertureNull()) ? "" : scRow.Aperture),
                                                          ((scRow.IsCutOffNull()) ? 0 : scRow.CutOff),
                                                          (int)scRow.GetBandpassCorrectedState()
                                                        );
        }
        catch (ConstraintException)
        {

        }
        catch (NullReferenceException ex)
        {
          throw new ApplicationException("Fatal Error: Null Reference Exception", ex);
        }
      }
      return result;
    }

    /// <summary>
    /// Converts ColorantSetDS.OpticalDataDataTable (which is stored in the database) to SpectrumConditionsDS which has more functionality
    /// </summary>
    /// <param name="colorantSet"></param>
    /// <param name="scientificEngineModel"></param>
    /// <param name="volumetric"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS GetSpectrumConditions(ColorantSetDS colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric)
    {
      // OIDs already taken, so a conditions row shared by several optical data rows is copied only
      // once.
      var spectrumConditionsOids = new HashSet<Guid>();
      // Rows are gathered first and copied afterwards, in the order they were first seen.
      var specCondRows = new List<ColorantSetDS.SpectrumConditionsRow>();
      var opCount = colorantSet.OpticalData.Count;

      var result = new SpectrumConditionsDS();

      for (int i = 0; i < opCount; i++)
      {
        var opRow = colorantSet.OpticalData[i];

        // Deleted optical data rows are skipped, because reading their fields would throw.
        if (opRow.RowState != DataRowState.Deleted)
        {

          // ScientificEngineModel.Unknown turns off filtering; any other value keeps only rows
          // with that model and the same volumetric flag.
          if (scientificEngineModel != ScientificEngineModel.Unknown)
          {
            var sem = opRow.ScientificEngineModel;
            var vol = opRow.Volumetric;

            if ((sem != scientificEngineModel) || (vol != volumetric))
            {
              continue;
            }
          }
          Guid oid = opRow.SpectrumConditions_OID;
          // For example, three matching optical rows pointing to OIDs A, A and B produce two
          // result rows, A then B.
          if (!spectrumConditionsOids.Contains(oid))
          {
            // Follows the parent relation to the conditions row, whose own OID is the one recorded
            // in the set.
            var specCondRow = opRow.SpectrumConditionsRow;

            spectrumConditionsOids.Add(specCondRow.SpectrumConditions_OID);

            specCondRows.Add(specCondRow);
          }
        }
      }
      foreach (ColorantSetDS.SpectrumConditionsRow specCondRow in specCondRows)
      {
        var scRow = specCondRow;
        // Each row goes through the shared helper, which handles nulls and constraint errors.
        AddSpectrumConditionsRow(result, scRow);
      }
      return result;
    }

    // helper funktion for GetSpectrumConditions
    private static void AddSpectrumConditionsRow(SpectrumConditionsDS spectrumConditions, ColorantSetDS.SpectrumConditionsRow scRow)
    {
      // Appends one colorant set conditions row, with the same null substitutions as the other
      // list converters. A ConstraintException is swallowed and the row is not added.
      try
      {
        spectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(scRow.SpectrumConditions_OID,
                                                          scRow.Mode,
                                                          scRow.Geometry,
                                                          scRow.Specular,
                                                          scRow.FirstValue,
                                                          scRow.Step,
                                                          scRow.ValuesCount,
                                                          scRow.XUnit,
                                                          scRow.YUnit,
                                                          scRow.Origin,
                                                          ((scRow.IsInstrumentSupplierNull()) ? "": scRow.InstrumentSupplier),
                                                          ((scRow.IsInstrumentTypeNull()) ? "" : scRow.InstrumentType),
                                                          ((scRow.IsInstrumentSerialNumberNull()) ? "" : scRow.InstrumentSerialNumber),
                                                          ((scRow.IsOriginInfoNull()) ? "" : scRow.OriginInfo),
                                                          ((scRow.IsApertureNull()) ? "" : scRow.Aperture),
                                                          ((scRow.IsCutOffNull()) ? 0 : scRow.CutOff),
                                                          (int)scRow.GetBandpassCorrectedState()
                                                        );  
      }
      catch (ConstraintException)
      {}
      catch (NullReferenceException ex)
      {
        // Wrapped like the other converters, so a null row surfaces as ApplicationException.
        throw new ApplicationException("Fatal Error: Null Reference Exception", ex);
      }
    }
    
    /// <summary>
    /// Determines the spectrum format based on the number of datapoints.
    /// </summary>
    /// <param name="numberOfDatapoints">The number of datapoints.</param>
    /// <returns>The spectrum format.</returns>
    public static SpectrumFormat GetSpectrumFormat(this int numberOfDatapoints)
    {
      // The initial value is replaced on every path that returns; unsupported counts throw
      // instead.
      var result = SpectrumFormat.R4002016;

      // Only 16, 31 and 36 data points are accepted. For example, 31 gives R4001031, and 40 throws
      // ApplicationException.
      switch (numberOfDatapoints)
      {
        case 16:
          result = SpectrumFormat.R4002016;
          break;
        case 31:
          result = SpectrumFormat.R4001031;
          break;
        case 36:
          result = SpectrumFormat.R3801036;
          break;
        default:
          throw new ApplicationException("incompatible spectrum format");
      }
      return result;
    }
    
    /// <summary>
    /// Converts a SpectrumConditionsRow (which can not be used for everything) into a SpectrumFormat 
    /// </summary>
    /// <param name="spectrumConditionsRow"></param>
    /// <returns></returns>
    public static SpectrumFormat GetSpectrumFormat(SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow)
    {
      // The format is taken from ValuesCount, so a null ValuesCount makes the typed property
      // throw.
      return GetSpectrumFormat(spectrumConditionsRow.ValuesCount);
    }

    /// <summary>
    /// Obtains the SpectrumFormat corresponding to the first spectrum conditions row in the provided SpectrumConditionsDS.
    /// </summary>
    /// <param name="spectrumConditions">The spectrum conditions dataset.</param>
    /// <returns>The SpectrumFormat corresponding to the given spectrum conditions.</returns>
    public static SpectrumFormat GetSpectrumFormat(this SpectrumConditionsDS spectrumConditions)
    {
      // Only the first row decides the format; the table must hold at least one row, and other
      // rows are not checked.
      return GetSpectrumFormat(spectrumConditions.SpectrumConditions[0]);
    }
    
    /// <summary>
    /// Converts a colorant set SpectrumConditionsRow to a spectrumConditions SpectrumConditionsRow (the row that are interchangable)
    /// </summary>
    /// <param name="sourceRow"></param>
    /// <returns></returns>
    public static SpectrumConditionsDS.SpectrumConditionsRow ToSpectrumConditionsRow(ColorantSetDS.SpectrumConditionsRow sourceRow)
    {
      var targetDS = new SpectrumConditionsDS();

      // NewRow builds a row with the target schema but does not add it, so the returned row is
      // detached until a caller adds it to a table.
      DataRow newRow = targetDS.SpectrumConditions.NewRow();
      // Loops over the target's columns, so each target column must also exist in the source or
      // the name indexer throws ArgumentException. Extra source columns are ignored.
      foreach (DataColumn colCurrentInSource in newRow.Table.Columns)
      {
        newRow[colCurrentInSource.ColumnName] = sourceRow[colCurrentInSource.ColumnName];
      }
      // The cast yields the typed row, because NewRow on a typed table creates its typed row
      // class.
      return newRow as SpectrumConditionsDS.SpectrumConditionsRow;
    }
    
    #region Copy Functions
    /// <summary>
    /// Copies common Columns from Source to Target. Columns that does not already exists in Target is not copied.
    /// </summary>
    /// <param name="sourceRow"></param>
    /// <param name="targetRow"></param>
    public static void CopyRow(DataRow sourceRow, DataRow targetRow)
    {
      // Iterates the source's columns and copies only names the target also has; columns that
      // exist only in the target keep their values. Values must be convertible to the target
      // column type or the assignment throws.
      foreach (DataColumn colCurrentInSource in sourceRow.Table.Columns)
      {
        if (targetRow.Table.Columns.Contains(colCurrentInSource.ColumnName))
          targetRow[colCurrentInSource.ColumnName] = sourceRow[colCurrentInSource.ColumnName];
      }
    }
    
    /// <summary>
    /// Copies the Columns in the source and makes a new row in the same table as Source
    /// </summary>
    /// <param name="sourceRow"></param>
    /// <returns></returns>
    public static DataRow CopyRow(DataRow sourceRow)
    {
      // The new row is detached and has the same schema. All values, including any key columns,
      // are copied as they are, and the row is not added to the table.
      var target = sourceRow.Table.NewRow();

      foreach (DataColumn colCurrentInSource in sourceRow.Table.Columns)
      {
        target[colCurrentInSource.ColumnName] = sourceRow[colCurrentInSource.ColumnName];
      }

      return target;
    }
    #endregion
  }
}
