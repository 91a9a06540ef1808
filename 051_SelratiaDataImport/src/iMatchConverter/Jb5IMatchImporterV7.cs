/*
 * Reads a binary Jb5 job file and adds each measurement record found in it to the given job,
 * either as a standard or as a physical sample. Import first reads the three custom property
 * titles near the end of the data and registers any missing property types. It then scans for the
 * measurement tag and passes the cursor by reference to ReadNextMeasurementAndAddItToJob, which
 * steps through fixed offsets: id, name, wavelength range, spectrum floats, custom properties,
 * spectrum conditions and date. Standards are kept in the standards dictionary under an id string,
 * and a later measurement whose derived key is already there becomes a physical sample under that
 * standard, so a standard must appear in the data before its samples. Failures for one measurement
 * are reported through progressInfo and the scan continues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.iMatchConverter
{
  /// <summary>
  /// The standards dictionary and physicalSampleBo are created once in the constructor and keep
  /// growing across Import calls on the same instance.
  /// </summary>
  public class Jb5IMatchImporterV7
  {
    /// <summary>
    /// Marks the start of a measurement record. The entry 255 equals Wildcard, so
    /// FindBefore36MeasurementNameTag accepts any byte at that position.
    /// </summary>
    private static readonly byte[] Before36MeasurementNameTag = {1, 0, 255, 0, 7};
    private readonly IColibriLogger log;

    /// <summary>
    /// Receives the titles read from the file and attaches the three per-measurement values to
    /// standards and samples.
    /// </summary>
    private readonly CustomPropertyManagerForIMatch
      customPropertyManagerForIMatch;

    /// <summary>
    /// Passed to ReadSpectrumConditions as the starting values, so any field that no file code sets
    /// keeps the value it has here.
    /// </summary>
    private readonly SimpleSpectrumCondition defaultSimpleSpectrumCondition;
    /// <summary>
    /// Holds the rows of standards; physical samples go to physicalSampleBo instead.
    /// </summary>
    private readonly SampleBO sampleBo;
    private readonly IFolder standardTargetFolder;

    private readonly Action<string> progressInfo;

    /// <summary>
    /// Keys come from ExtractStandardIdFromStandard, while lookups use ExtractStandardIdFromSample,
    /// so the two methods must build the same string for a standard and for the samples that refer
    /// to it.
    /// </summary>
    private readonly IDictionary<string, IDependentStandard>
      standards;

    private readonly SampleBO physicalSampleBo;

    /// <summary>
    /// Byte counts used to step the cursor over fixed-size fields of a record; changing one shifts
    /// every later field read in ReadNextMeasurementAndAddItToJob.
    /// </summary>
    private const int MaxNameLength = 56;
    private const int IdLength = 24;
    /// <summary>
    /// Also used in ConvertJb5SpectrumIntoColibriSpectrumAndUpdateSpectrumConditionsRow as the
    /// point count of a 380 to 730 spectrum in steps of 10.
    /// </summary>
    private const int IdNameOffsetLength = 36;
    private const int NameWavelengthInfoOffsetLength = 24;
    private const int WavelengthInfoSpectrumOffsetLength = 6;
    /// <summary>
    /// 172 bytes hold 43 four-byte floats, enough for the highest index read during spectrum
    /// conversion.
    /// </summary>
    private const int SpectrumLength = 172;
    private const int SpectrumCustomPropertyOffsetLength = 401;
    private const int Int16ByteLength = 2;
    /// <summary>
    /// Also serves as the 16-point count of a spectrum in steps of 20.
    /// </summary>
    private const int IdDefinitionFirstPartLength = 16;
    private const int IdDefinitionSecondPartLength = 4;
    private const int CharactersAfterCustomPropertyText = 4;
    private const byte Wildcard = 0xFF;
    private const int OurStartingWavelength36 = 380;
    /// <summary>
    /// Also used as the UV cutoff value for filter codes C and X.
    /// </summary>
    private const int OurStartingWavelength31Or16 = 400;
    private const int BytePerFloatNumber = 4;

    public Jb5IMatchImporterV7(IColibriLogger log, CustomPropertyManagerForIMatch customPropertyManagerForIMatch, SimpleSpectrumCondition defaultSimpleSpectrumCondition, SampleBO sampleBo, IFolder standardTargetFolder, Action<string> progressInfo)
    {
      this.log = log;
      this.customPropertyManagerForIMatch = customPropertyManagerForIMatch;
      this.defaultSimpleSpectrumCondition = defaultSimpleSpectrumCondition;
      this.sampleBo = sampleBo;
      this.standardTargetFolder = standardTargetFolder;
      this.progressInfo = progressInfo;
      standards = new Dictionary<string, IDependentStandard>();
      physicalSampleBo = new SampleBO();
    }

    /// <summary> Reads iMatch* .Jb5 file version 45 adding V7 behavior not reading anymore spectrum type (Normal,BP...) </summary>
    public void Import(byte[] data, JobImpl job)
    {
      // Titles must be stored on the manager before any measurement is read, because the custom
      // property calls made for each sample rely on them.
      CreateCustomPropertyTypeIfNeeded(data);

      // The loop stops 100 bytes plus the tag length before the end, so tags in the final bytes
      // are ignored. i is passed by ref, so after a record is read the scan resumes past that
      // record instead of searching inside it.
      for (var i = 0; i < data.Length - Before36MeasurementNameTag.Length - 100; i++)
      {
        if (FindBefore36MeasurementNameTag(i, data))
          ReadNextMeasurementAndAddItToJob(job, ref i, data);
      }
    }

    private void CreateCustomPropertyTypeIfNeeded(byte[] data)
    {
      // Falls back to the default titles when the title block is not found.
      customPropertyManagerForIMatch.CustomPropertiesTitles = ReadCustomPropertiesTitles(data);
      foreach (var customProperty in customPropertyManagerForIMatch.CustomPropertiesTitles)
      {
        var customPropertiesTitles = new[] {customProperty};
        // Titles already defined for both standards and samples are skipped; only missing ones get
        // a new type.
        if (CustomPropertyManagerForIMatch.AreCustomPropertiesDefinedForStandardAndSample(customPropertiesTitles))
          continue;

        // A failure to add one type is reported and the remaining titles are still processed.
        try
        {
          customPropertyManagerForIMatch.AddCustomPropertyTypeAndReconnect(customPropertiesTitles);
        }
        catch
        {
          progressInfo.Invoke(
                              string.Format(
                                            LiteralsResx
                                              .ERROR_READING_JB5_CUSTOM_PROPERTY_UNDEFINED,
                                            customProperty));
        }
      }
    }

    /// <summary>
    /// Tag positions that would fall past the end of the data are not compared, so a partial tag at
    /// the very end counts as found; Import's loop bound keeps the cursor far from the end.
    /// </summary>
    private static bool FindBefore36MeasurementNameTag(int cursor, byte[] data)
    {
      var found = true;
      for (var i = 0; i < Before36MeasurementNameTag.Length && (cursor + i) < data.Length; i++)
      {
        if (data[cursor + i] == Before36MeasurementNameTag[i] ||
            Before36MeasurementNameTag[i] == Wildcard)
          continue;

        found = false;
        break;
      }

      return found;
    }

    private void ReadNextMeasurementAndAddItToJob(JobImpl job, ref int cursor, byte[] data)
    {
      var id = new byte[IdLength];

      // Repeats the caller's check so the method does nothing when it is called at a position that
      // holds no tag.
      if (!FindBefore36MeasurementNameTag(cursor, data))
        return;

      // The cursor now points at the 24-byte id, which is both copied and inspected from this
      // position.
      cursor = cursor + Before36MeasurementNameTag.Length;
      log.InfoFormat("meas start tag found at {0}", cursor);

      // Checked before the cursor moves, because IsMeasurementAStandard reads relative to the id
      // start.
      var measurementIsAStandard = IsMeasurementAStandard(data, cursor);

      // If the data ends early, the remaining id bytes stay zero.
      for (var i = 0; i < id.Length && (cursor + i) < data.Length; i++)
        id[i] = data[cursor + i];

      cursor = cursor + IdNameOffsetLength;

      // The name is read as single-byte characters up to a zero byte, each byte cast directly to
      // char.
      var name = "";
      for (var i = 0;
           data[i + cursor] != 0;
           i++)
        name += ((char) data[i + cursor]).ToString(CultureInfo.InvariantCulture);

      // The name field has a fixed width of 56 bytes no matter how long the text is.
      cursor +=
        MaxNameLength;

      cursor +=
        NameWavelengthInfoOffsetLength;

      // The file stores end wavelength, start wavelength and increment in that order, for example
      // 730, 380 and 10, which gives 36 points.
      var endWavelength = ReadWavelengthInfo(ref cursor, data);
      var startWavelength = ReadWavelengthInfo(ref cursor, data);
      var wavelengthIncrement = ReadWavelengthInfo(ref cursor, data);

      cursor = cursor + WavelengthInfoSpectrumOffsetLength;

      // ReadSpectrumByteArray leaves the cursor unchanged, so the next step advances it by
      // SpectrumLength explicitly.
      var spectrumByteArray = ReadSpectrumByteArray(ref cursor, data);

      cursor = cursor + SpectrumLength;

      cursor = cursor + SpectrumCustomPropertyOffsetLength;

      // The three values are read at the fixed position first. The cursor is then rewound and the
      // next 501 bytes are searched for the byte pair 1, 82; if found, parsing continues right
      // after it, otherwise it continues from where ReadCustomProperties stopped.
      var markCustomProperties = cursor;
      var customProperties = ReadCustomProperties(data, ref cursor);
      var saveCustomProperties = cursor;
      cursor = markCustomProperties;
      var customPropertyFound = false;

      for (var i = 0; i < 501; i++)
      {
        // Stops the search before data[cursor + i + 1] would run past the end.
        if (cursor + i + 1 > data.Length - 1)
        {
          log.DebugFormat("SpectrumCustomPropertyOffsetLength current index > data.Length stop search");

          break;
        }

        if (data[cursor + i] != 1 || data[cursor + i + 1] != 82)
          continue;

        cursor = cursor + i + 1 + 1;
        customPropertyFound = true;
        break;
      }

      if (!customPropertyFound)
        cursor = saveCustomProperties;

      // Without at least 32 bytes left, the conditions and date cannot be read, so the measurement
      // is dropped without any message.
      if (cursor >= data.Length - 32)
        return;

      // The byte at the cursor gives the length of a field to skip, and the extra 1 covers the
      // length byte itself; for example, a value of 5 moves the cursor 6 bytes.
      cursor = cursor + data[cursor] + 1;

      // Leaves the cursor just after the condition block, using that block's own length byte.
      var spectrumCondition = ReadSpectrumConditions(job.Name, data, ref cursor, defaultSimpleSpectrumCondition);

      // Skips a 32-byte block to reach the date. If the first two date bytes are zero, the cursor
      // moves further by the byte at offset 9 of that skipped block.
      cursor = cursor + 32;

      if (data[cursor] == 0 && data[cursor + 1] == 0)
        cursor = cursor + data[(cursor - 32) +
                               9];

      // The date is an OLE Automation double; if it cannot be converted, the failure is reported
      // and the current UTC time is used instead.
      DateTime sampleDate;
      try
      {
        sampleDate = ReadDateTime(ref cursor, data);
      }
      catch
      {
        progressInfo.Invoke(
                            string.Format(
                                          LiteralsResx
                                            .ERROR_READING_JB5_DATETIME_CONVERSION_FAILED,
                                          name,
                                          job.Name));
        sampleDate = DateTime.UtcNow;
      }

      // A measurement whose odd id bytes are all zero is a standard. Any other measurement whose
      // referenced standard has not been seen yet is also imported as a standard rather than being
      // dropped.
      var sampleIsStandard = measurementIsAStandard;

      if (sampleIsStandard == false)
        sampleIsStandard = !standards.ContainsKey(ExtractStandardIdFromSample(id));

      if (sampleIsStandard)
      {
        try
        {
          AddAsStandard(job, sampleDate, name, startWavelength, endWavelength, wavelengthIncrement, spectrumByteArray, id, customProperties, spectrumCondition);
        }
        catch (Exception)
        {
          progressInfo.Invoke(
                              string.Format(
                                            LiteralsResx
                                              .ERROR_READING_JB5_UNABLE_TO_IMPORT_STANDARD_TO_JOB,
                                            name,
                                            job.Name));
        }
      }
      else
      {
        try
        {
          AddAsPhysicalSample(job, sampleDate, name, startWavelength, endWavelength, wavelengthIncrement, spectrumByteArray,
                              id, customProperties, spectrumCondition);
        }
        catch
        {
          // This lookup succeeds because this branch only runs when the key was found in
          // standards.
          var standardInJob = standards[ExtractStandardIdFromSample(id)];

          progressInfo.Invoke(
                              string.Format(
                                            LiteralsResx
                                              .ERROR_READING_JB5_MEASUREMENT_COULD_NOT_ADD_TO_STANDARD,
                                            name,
                                            ((ISample) standardInJob).Name,
                                            job.Name));
        }
      }
    }

    /// <summary>
    /// Physical samples are stored in physicalSampleBo with type UNKNOWN, their custom properties
    /// are added without the standard prefix, and they are attached to the job under the standard
    /// found by the sample's id key.
    /// </summary>
    private void AddAsPhysicalSample(JobImpl job, DateTime sampleDate, string name, int startWavelength, int endWavelength, int wavelengthIncrement,
                                     byte[] spectrumByteArray, byte[] idArray, string[] customProperties, SimpleSpectrumCondition spectrumCondition)
    {
      var spectrumConditionsRow = AddSpectrumConditionsRow(physicalSampleBo, spectrumCondition);
      var sampleRow = AddSampleRow(physicalSampleBo, sampleDate, name, startWavelength, endWavelength, wavelengthIncrement, spectrumByteArray, spectrumConditionsRow);

      ISample physicalSample = new SampleImpl(physicalSampleBo, sampleRow);

      physicalSample.SampleType = SAMPLE_TYPE.UNKNOWN;
      customPropertyManagerForIMatch.AddCustomPropertyToSample(physicalSample,
                                                               customProperties);

      var standardInJob = standards[ExtractStandardIdFromSample(idArray)];

      job.AddPhysicalSample(true,
                            physicalSample,
                            standardInJob,
                            false,
                            false,
                            -1,
                            true);
    }

    /// <summary>
    /// Two SampleImpl objects are made over the same row: the first is added to
    /// standardTargetFolder, and the second is added to the job as a dependent standard and kept in
    /// standards for later samples.
    /// </summary>
    private void AddAsStandard(JobImpl job, DateTime sampleDate, string name, int startWavelength, int endWavelength, int wavelengthIncrement, byte[] spectrumByteArray,
                               byte[] idArray, string[] customProperties, SimpleSpectrumCondition spectrumCondition)
    {
      var spectrumConditionsRow = AddSpectrumConditionsRow(sampleBo, spectrumCondition);
      var sampleRow = AddSampleRow(sampleBo, sampleDate, name, startWavelength, endWavelength, wavelengthIncrement, spectrumByteArray, spectrumConditionsRow);

      ISample standard = new SampleImpl(sampleBo, sampleRow);

      standard.SampleType = SAMPLE_TYPE.COMMERCIAL_STANDARD;
      customPropertyManagerForIMatch.AddCustomPropertyToSampleWithStandardPrefix(
                                                                                 standard,
                                                                                 customProperties);

      standard.AddToFolder(standardTargetFolder);

      IDependentStandard standardInJob = new SampleImpl(sampleBo, sampleRow);
      ((ISample) standardInJob).SampleType = SAMPLE_TYPE.COMMERCIAL_STANDARD;
      customPropertyManagerForIMatch.AddCustomPropertyToSampleWithStandardPrefix(standardInJob, customProperties);

      job.AddDependentStandard(standardInJob, false);

      var standardId = ExtractStandardIdFromStandard(idArray);

      // When a key repeats, the first standard stays the lookup target, although the later one is
      // still added to the folder and the job.
      if (!standards.ContainsKey(standardId))
        standards.Add(standardId, standardInJob);
    }

    /// <summary>
    /// Each row gets a new sequential GUID. The bandpass corrected state is inferred from the row's
    /// instrument type, using UNKNOWN when none is set.
    /// </summary>
    private static SampleDS.SpectrumConditionsRow AddSpectrumConditionsRow(SampleDS sampleDs, SimpleSpectrumCondition spectrumCondition)
    {
      var spectrumConditionsRow = sampleDs.SpectrumConditions.AddSpectrumConditionsRow(
                                                                                       SequentialGuidCreator.NewGuid(),
                                                                                       spectrumCondition.Mode,
                                                                                       spectrumCondition.Geometry,
                                                                                       spectrumCondition.Specular,
                                                                                       spectrumCondition.FirstValue,
                                                                                       spectrumCondition.Step,
                                                                                       spectrumCondition.ValuesCount,
                                                                                       spectrumCondition.XUnit,
                                                                                       spectrumCondition.YUnit,
                                                                                       spectrumCondition.Origin,
                                                                                       spectrumCondition.InstrumentSupplier,
                                                                                       spectrumCondition.InstrumentType,
                                                                                       spectrumCondition.InstrumentSerialNumber,
                                                                                       spectrumCondition.OriginInfo,
                                                                                       spectrumCondition.Aperture,
                                                                                       spectrumCondition.CutOff,
                                                                                       0
                                                                                      );

      var inferredBandpassCorrectedState = (spectrumConditionsRow.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
      spectrumConditionsRow.BandpassCorrectedState = (int) inferredBandpassCorrectedState;

      return spectrumConditionsRow;
    }

    /// <summary>
    /// The sample row is created before the spectrum. If conversion or spectrum row creation
    /// throws, the sample row is removed before rethrowing, so sampleBo never keeps a sample with
    /// no spectrum.
    /// </summary>
    private static SampleDS.SampleRow AddSampleRow(SampleBO aSampleBo, DateTime sampleCreationTime, string sampleName, int startWavelength, int endWavelength, int waveLengthIncrement, byte[] spectralData, SampleDS.SpectrumConditionsRow spectrumConditionsRow)
    {
      var sampleRow = Jb5IMatchImporterService.CreateSampleRow(aSampleBo, sampleName, sampleCreationTime);

      try
      {
        var spectrumArray =
          ConvertJb5SpectrumIntoColibriSpectrumAndUpdateSpectrumConditionsRow(startWavelength, endWavelength, waveLengthIncrement, spectralData, spectrumConditionsRow);

        var sampleSpectrumRow = Jb5IMatchImporterService.CreatSampleSpectrumRow(aSampleBo, sampleCreationTime, sampleRow);

        Jb5IMatchImporterService.AddSpectrumRow(aSampleBo, spectrumConditionsRow, spectrumArray, sampleSpectrumRow);

        return sampleRow;
      }
      catch (Exception)
      {
        aSampleBo.Sample.RemoveSampleRow(sampleRow);
        throw;
      }
    }

    private static double[] ConvertJb5SpectrumIntoColibriSpectrumAndUpdateSpectrumConditionsRow(int startWavelength, int endWavelength, int waveLengthIncrement,
                                                                                                byte[] spectralData, SampleDS.SpectrumConditionsRow spectrumConditionsRow)
    {
      var floatSample = GetSpectrumArray(spectralData);

      // For example, (730 - 380) / 10 + 1 = 36 and (700 - 400) / 10 + 1 = 31; the result picks one
      // of three output sizes.
      var numberOfSpectrumPointInJb5 = (endWavelength - startWavelength) / waveLengthIncrement + 1;

      int numberOfSpectrumPointInColibri;
      int additionalArrayPosition2;
      // A 36-point spectrum starts at float index 2, while 31- and 16-point spectra start at index
      // 4, because the stored floats begin earlier than the output range.
      if (numberOfSpectrumPointInJb5 >= IdNameOffsetLength) // 380 to 730
      {
        numberOfSpectrumPointInColibri = IdNameOffsetLength;
        additionalArrayPosition2 = 2;
      }
      else if (numberOfSpectrumPointInJb5 >= 31) // 400 to 700
      {
        numberOfSpectrumPointInColibri = 31;
        additionalArrayPosition2 = 4;
      }
      else // 400 to 700 step 20
      {
        numberOfSpectrumPointInColibri = IdDefinitionFirstPartLength;
        additionalArrayPosition2 = 4;
      }

      // These values override ValuesCount, Step and FirstValue copied from the file's condition,
      // so the row matches the array returned here.
      spectrumConditionsRow.ValuesCount = numberOfSpectrumPointInColibri;
      spectrumConditionsRow.Step = numberOfSpectrumPointInColibri == IdDefinitionFirstPartLength ? 20 : 10; // 380 to 730 or 400 to 700
      spectrumConditionsRow.FirstValue = numberOfSpectrumPointInJb5 >= IdNameOffsetLength ? OurStartingWavelength36 : OurStartingWavelength31Or16; // 380 or 400

      var spectrumFloats = new double[numberOfSpectrumPointInColibri];

      var i = 0;
      var additionalArrayPosition = additionalArrayPosition2;
      // With step 20 the index advances by two each time, so 16 points read indices 4, 6 and so on
      // up to 34. Values are divided by 100, so 45.2 becomes 0.452.
      while (i < spectrumFloats.Length)
      {
        spectrumFloats[i] = floatSample[additionalArrayPosition] / 100.0;

        if (spectrumConditionsRow.Step == 20)
          additionalArrayPosition++;

        i++;
        additionalArrayPosition++;
      }

      return spectrumFloats;
    }

    private static float[] GetSpectrumArray(byte[] iMatchSpectrum)
    {
      // Each 4 bytes become one float in the machine's byte order; 172 bytes give 43 values, and
      // any trailing bytes beyond a multiple of 4 are ignored.
      var spectrumLength = iMatchSpectrum.Length / BytePerFloatNumber;

      var readFloatSample = new Single[spectrumLength];
      var i = 0;
      var iMatchPosition = 0;

      while (i < spectrumLength)
      {
        var bytesRead = new byte[BytePerFloatNumber];
        for (var j = 0; j < BytePerFloatNumber; j++)
          bytesRead[j] = iMatchSpectrum[iMatchPosition + j];
        readFloatSample[i] = BitConverter.ToSingle(bytesRead, 0);
        i++;
        iMatchPosition = iMatchPosition + BytePerFloatNumber;
      }

      return readFloatSample;
    }

    /// <summary>
    /// detail http://www.alralio.com/documents/support/inst_softwareportal_b/ProSenseData/iMatchDataFormat_v45.pdf
    /// </summary>
    private SimpleSpectrumCondition
      ReadSpectrumConditions(String name, byte[] data, ref int cursor, SimpleSpectrumCondition defaultSpectrumCondition)
    {
      // Mode, Geometry and Specular are always set below. CutOff and Aperture keep the default's
      // values when their code is not recognized.
      var result = defaultSpectrumCondition;

      // Byte 0 of the block is its length; bytes 1 to 7 are single-character codes.
      var spectralType = (char) data[cursor + 1]; // paper = R, D = Normal, H = BP; T = full spectrum
      var specularComponent = (char) data[cursor + 2]; // paper = I or X
      var uvFilter = (char) data[cursor + 3];
      var areaView = (char) data[cursor + 4]; // non contact

      // Reflectance maps the specular code to a geometry; an unknown code falls back to D8 with
      // "NA" and is logged.
      switch (spectralType)
      {
        case 'R':
          result.Mode = "Reflectance";

          switch (specularComponent)
          {
            case 'I':
              result.Geometry = GeometryType.GEOMETRY_D8.Code;
              result.Specular = "SPIN";
              break;
            case 'X':
              result.Geometry = GeometryType.GEOMETRY_D8.Code;
              result.Specular = "SPEX";
              break;
            case '0':
            case '4':
              result.Geometry = GeometryType.GEOMETRY_45_0.Code;
              result.Specular = "NA";
              break;
            case 'U':
              result.Geometry = GeometryType.Wildcard.Code;
              result.Specular = "NA";
              break;
            default:
              result.Geometry = GeometryType.GEOMETRY_D8.Code;
              result.Specular = "NA";
              string logMessage = $"{name} Unknown Reflectance specularComponent {specularComponent}";
              log.ErrorFormat(logMessage);
              break;
          }

          break;
        case 'D':
        case 'H':
        case 'T':
          result.Mode = "Transmission";
          result.Geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
          result.Specular = "NA";
          break;
        // An unrecognized spectral type is treated as transmission and logged.
        default:
          result.Mode = "Transmission";
          result.Geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
          result.Specular = "NA";
          string logMessage1 = $"{name} Unknown spectralType {spectralType}  specularComponent {specularComponent}";
          log.ErrorFormat(logMessage1);
          break;
      }

      switch (uvFilter)
      {
        case 'I':
          result.CutOff = 0;
          break;
        case 'C':
          result.CutOff = OurStartingWavelength31Or16;
          break;
        case 'X':
          result.CutOff = OurStartingWavelength31Or16;
          break;
        case 'P':
          result.CutOff = -2;
          break;
        default:
          string logMessage = $"Unknown uvFilter {uvFilter}";
          log.ErrorFormat(logMessage);
          break;
      }

      switch (areaView)
      {
        case 'L':
          result.Aperture = "LAV";
          break;
        case 'M':
          result.Aperture = "MAV";
          break;
        case 'S':
          result.Aperture = "SAV";
          break;
        default:
          string logMessage = $"Unknown Area View {areaView}";
          log.ErrorFormat(logMessage);
          break;
      }

      #region read unhandled, to keep track of

      // Lens position, glass correction and gloss correction are only checked and logged when
      // their code is unknown; none of them changes the result.
      var unused2 = (char) data[cursor + 5]; // lens position

      // lens position
      switch (unused2)
      {
        case 'M':
          // Manual
          break;
        case 'P':
          // Position
          break;
        default:
          string logMessage = $"Unknown Lens position {unused2}";
          log.ErrorFormat(logMessage);
          break;
      }

      var unused3 = (char) data[cursor + 6]; // glass correction

      // glass correction
      switch (unused3)
      {
        case 'G':
          // Glass correction
          break;
        case 'N':
          // No glass
          break;
        default:
          string logMessage = $"Unknown glass correction {unused3}";
          log.ErrorFormat(logMessage);
          break;
      }

      var unused4 = (char) data[cursor + 7]; // gloss correction

      // gloss correction
      switch (unused4)
      {
        case 'N':
          // No gloss correction
          break;
        case 'Y':
          // Apply gloss
          break;
        default:
          string logMessage = $"Unknown gloss correction {unused4}";
          log.ErrorFormat(logMessage);
          break;
      }
      #endregion

      // The length byte at offset 0 plus one more byte moves the cursor past the block; for
      // example, a length of 7 advances it by 8.
      var additionalOffset = data[cursor + 0];
      cursor = cursor + additionalOffset;

      cursor = cursor + 1;

      return result;
    }

    /// <summary>
    /// Reads two bytes as an unsigned 16-bit value in the machine's byte order. If the data ends
    /// first, the missing bytes stay zero and the cursor moves only by the bytes actually read.
    /// </summary>
    private static int ReadWavelengthInfo(ref int cursor, byte[] data)
    {
      var bytes = new byte[Int16ByteLength];
      var i = 0;
      while (i < bytes.Length && cursor < data.Length)
      {
        bytes[i] = data[cursor];
        i++;
        cursor = cursor + 1;
      }

      return BitConverter.ToUInt16(bytes, 0);
    }

    /// <summary>
    /// Zero-pads the result when fewer than 172 bytes remain and does not move the cursor.
    /// </summary>
    private static byte[] ReadSpectrumByteArray(ref int cursor, byte[] data)
    {
      var bytes = new byte[SpectrumLength];

      for (var i = 0; i < SpectrumLength && (cursor + i) < data.Length; i++)
        bytes[i] = data[cursor + i];

      return bytes;
    }

    private static DateTime ReadDateTime(ref int cursor, byte[] data)
    {
      // Throws when fewer than 8 bytes remain or the double is outside the OLE Automation date
      // range; the caller handles this. The cursor is not advanced.
      return DateTime.FromOADate(
                                 BitConverter.ToDouble(data, cursor))
                     .ToUniversalTime();
    }

    /// <summary>detail  http://www.alralio.com/documents/support/inst_softwareportal_b/ProSenseData/iMatchDataFormat_v45.pdf
    /// indexes are not same as in document because cause I ignore Wildcard This is an offset 1 about the document value
    ///  0        1         2         3         4         5         6         7         8
    /// AA XX XX AA XX XX AA XX XX AA XX XX AA XX XX AA XX XX BB YY YY YY YY CC CC CC CC
    /// 0 + 1 7
    /// 1 + 1 8
    /// 2 + 1 9
    /// 3 + 1 10
    /// 4 + 1 11
    /// 5 + 1 12
    /// 6 + 1 13
    /// 7 + 1 14
    /// 8 + 1 15
    /// 9 + 1 16
    /// 10 + 1 17
    /// 11 + 1 18
    /// 12 + 1 19
    /// 13 + 1 20
    /// 14 + 1 21
    /// 15 + 1 22
    /// </summary>
    private static string ExtractStandardIdFromStandard(byte[] values) //ok for v46
    {
      // Concatenates the hex of even bytes 0 to 14 and then bytes 16 to 19, giving 24 hex
      // characters; ExtractStandardIdFromSample must build the same string from its own positions.
      var result = "";
      for (var i = 0; i < IdDefinitionFirstPartLength; i = i + 2)
        result += BitConverter.ToString(values, i, 1).Replace("-", string.Empty);

      result += BitConverter.ToString(values, IdDefinitionFirstPartLength, IdDefinitionSecondPartLength).Replace("-", string.Empty);

      return result;
    }

    /// <returns> the byte 1 3 5 7 9 11 13 15 20 21 22 23
    /// skip 2 4 6 8 10 12 14 16-19</returns>
    /// <summary>detail  http://www.alralio.com/documents/support/inst_softwareportal_b/ProSenseData/iMatchDataFormat_v45.pdf</summary>
    private static string ExtractStandardIdFromSample(byte[] values)
    {
      // Concatenates the hex of odd bytes 1 to 15 and then bytes 20 to 23, so a sample id byte of
      // 0x0A at position 1 contributes "0A" as the first two characters.
      var result = "";
      for (var i = 1; i < IdDefinitionFirstPartLength; i = i + 2)
        result += BitConverter.ToString(values, i, 1).Replace("-", string.Empty);

      result += BitConverter.ToString(values, 20, IdDefinitionSecondPartLength).Replace("-", string.Empty);

      return result;
    }

    private static string[] ReadCustomProperties(byte[] data, ref int cursor)
    {
      // Three length-prefixed values separated by 4-byte gaps are followed by one more
      // length-prefixed field, which is skipped; a zero length skips only its own byte.
      var customProperties = new string[3];
      customProperties[0] = ReadOneCustomPropertyEntry(data, ref cursor);

      cursor = cursor + CharactersAfterCustomPropertyText;
      customProperties[1] = ReadOneCustomPropertyEntry(data, ref cursor);

      cursor = cursor + CharactersAfterCustomPropertyText;
      customProperties[2] = ReadOneCustomPropertyEntry(data, ref cursor);

      if(data[cursor] == 0)
        cursor = cursor + 1;
      else
        cursor = cursor + data[cursor] + 1;

      return customProperties;
    }

    private static string ReadOneCustomPropertyEntry(byte[] data, ref int cursor)
    {
      // Returns an empty string when the cursor is already past the end. Otherwise the first byte
      // is the length, and that many following bytes are read as characters.
      if (cursor >= data.Length)
        return string.Empty;

      var customPropertyLength = data[cursor];

      cursor = cursor + 1;

      var customProperty = "";
      for (var j = 0; j < customPropertyLength; j++)
      {
        customProperty += ((char) data[cursor]).ToString(CultureInfo.InvariantCulture);
        cursor = cursor + 1;
      }
      return customProperty;
    }

    /// <summary>
    /// These are the same odd positions ExtractStandardIdFromSample reads; all zeros there means
    /// the record refers to no other standard, so it is a standard itself.
    /// </summary>
    private static bool IsMeasurementAStandard(byte[] data, int cursor)
    {
      var sampleIsStandard = true;
      for (var i = 1; i <= IdDefinitionFirstPartLength; i = i + 2)
      {
        if (data[cursor + i] == 0)
          continue;

        sampleIsStandard = false;
        break;
      }

      return sampleIsStandard;
    }

    private static string[] ReadCustomPropertiesTitles(byte[] data)
    {
      // Only the last 1000 bytes are searched for the fixed byte signature.
      var result = new string[] {null, null, null};

      var customPropertyTitleBeginning = new byte[] {0x5B, 0x00, 0x02, 0x01, 0x32, 0x00, 0x4E, 0x00, 0x53, 0x00, 0x58, 0x00, 0x4C, 0x00, 0x44};

      for (var i = Math.Max(0, data.Length - 1000); i <= data.Length - customPropertyTitleBeginning.Length; i++)
      {
        var found = true;
        for (var j = 0; j < customPropertyTitleBeginning.Length; j++)
        {
          if (customPropertyTitleBeginning[j] != data[i + j])
          {
            found = false;
            break;
          }
        }

        if (found == false)
          continue;

        // The first title begins 46 bytes after the end of the signature; later titles are each
        // separated by one byte, and an empty title is replaced by the matching default.
        var offset = i + customPropertyTitleBeginning.Length + 46;

        result[0] = ReadOneCustomPropertyEntry(data, ref offset);

        if (string.IsNullOrEmpty(result[0]))
          result[0] = CustomPropertyManagerForIMatch.DefaultCustomPropertiesTitles[0];

        //skip 00 between custom property title
        offset++;
        result[1] = ReadOneCustomPropertyEntry(data, ref offset);

        if (string.IsNullOrEmpty(result[1]))
          result[1] = CustomPropertyManagerForIMatch.DefaultCustomPropertiesTitles[1];

        //skip 00 between custom property title
        offset++;
        result[2] = ReadOneCustomPropertyEntry(data, ref offset);

        if (string.IsNullOrEmpty(result[2]))
          result[2] = CustomPropertyManagerForIMatch.DefaultCustomPropertiesTitles[2];

        return result;
      }

      // Reached when the signature is not found, in which case every title is the default.
      return CustomPropertyManagerForIMatch.DefaultCustomPropertiesTitles;
    }
  }
}
