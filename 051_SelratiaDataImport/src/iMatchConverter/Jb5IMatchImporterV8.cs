/*
 * Imports a JB5 job from a byte array into an existing job. Each target becomes a standard, filed
 * in standardTargetFolder and attached to the job as a dependent standard, and each trial under it
 * becomes a physical sample attached to that standard. Import parses the data, makes sure the
 * custom property types exist, then walks the targets in order; AddSampleRow and its helpers turn
 * each JB5 sample into a sample row with a converted spectrum. Standards accumulate in the
 * injected sampleBo, physical samples in one shared physicalSampleBo. A failure on a target or
 * measurement ends the import.
 */
using System;
using System.Collections.Generic;
using Selratia.BusinessObject;
using Selratia.Data.Sample;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Services.ImportExport.Jb5.Model;
using Selratia.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.iMatchConverter;

public class Jb5IMatchImporterV8(
    IColibriLogger log,
    IJb5JobFactory jb5JobFactory,
    ISpectrumHelper spectrumHelper,
    CustomPropertyManagerForIMatch customPropertyManagerForIMatch,
    Jb5SpectrumCondition defaultJb5SpectrumCondition,
    SampleBO sampleBo,
    Biz.Interfaces.IFolder standardTargetFolder,
    Action<string> progressInfo)
{
    /// <summary>
    /// Maps a JB5 sample id to the dependent standard created for it. The first target with a given
    /// id wins, so trials of a later target with the same id attach to the earlier standard.
    /// </summary>
    private readonly IDictionary<string, Biz.Interfaces.IDependentStandard> standards =
        new Dictionary<string, Biz.Interfaces.IDependentStandard>();
    
    /// <summary>
    /// One sample BO collects the rows of every physical sample this importer adds, across all
    /// targets.
    /// </summary>
    private readonly SampleBO physicalSampleBo = new();

    private void UpdateProgress(Domain.ProgressInformation progressInformation)
        => progressInfo.Invoke(progressInformation.LogEntry);

    public void Import(byte[] data, JobImpl job)
    {
        // Parser progress reports are forwarded as their LogEntry text to progressInfo.
        IProgress<Domain.ProgressInformation> progress = new Progress<Domain.ProgressInformation>(UpdateProgress);
        var jb5Descriptor = jb5JobFactory.CreateFromByteArray(data, job.Name, string.Empty, defaultJb5SpectrumCondition, progress, CancellationToken.None);

        // Runs before any sample is added, so the titles are set on the manager and missing
        // property types exist by the time samples receive custom property values.
        CreateCustomPropertyTypeIfNeeded(jb5Descriptor);
        
        foreach (Jb5Target jb5Target in jb5Descriptor.Jb5Job.Targets)
        {
            try
            {
                AddAsStandard(job, jb5Target);
            }
            catch (Exception)
            {
                // The message names the standard and the job, then the original exception is
                // rethrown, so no later target is processed.
                progressInfo.Invoke(String.Format(LiteralsResx.ERROR_READING_JB5_UNABLE_TO_IMPORT_STANDARD_TO_JOB,jb5Target.SampleData.Name, job.Name));
                throw;
            }
            
            foreach (Jb5Sample measurementOrBreakdown in jb5Target.Measurements)
            {
                switch (measurementOrBreakdown)
                {
                    // Breakdowns and unknown measurement types both throw, ending the import at
                    // the first such entry; only trials are imported.
                    case Jb5BreakDown:
                        throw new NotImplementedException("Jb5BreakDown not implemented");
                    case Jb5Trial jb5Trial:
                        try
                        {
                            // The target's id is the key AddAsStandard registered just before, so
                            // the lookup in AddAsPhysicalSample finds this target's standard.
                            AddAsPhysicalSample(job, jb5Trial, jb5Target.SampleData.Id);
                        }
                        catch
                        {
                            progressInfo.Invoke(String.Format(LiteralsResx.ERROR_READING_JB5_MEASUREMENT_COULD_NOT_ADD_TO_STANDARD,jb5Trial.SampleData.Name, jb5Target.SampleData.Name, job.Name));
                            throw;
                        }
                        break;
                    default:
                        var errorMessage = $"{job.Name} Unsupported measurement type {measurementOrBreakdown.GetType()}";
                        log.Error(errorMessage);
                        throw new ArgumentOutOfRangeException(errorMessage);
                }
            }

        }

        // Substrates are only logged, never imported.
        foreach (var jb5Substrate in jb5Descriptor.Jb5Job.Substrates)
        {
            log.InfoFormat("Jb5Substrate {0} not imported",jb5Substrate.SampleData.Name );
        }
    }

    /// <summary>
    /// Adds the trial's conditions row and sample row to physicalSampleBo, wraps the row as a
    /// measurement and applies the three custom property values. It then attaches the sample to the
    /// standard registered for dependentStandardId; an id with no registered standard throws
    /// KeyNotFoundException.
    /// </summary>
    private void AddAsPhysicalSample(JobImpl job, Jb5Trial jb5Trial, string dependentStandardId)
    {
        var jb5SampleData = jb5Trial.SampleData;
        var spectrumCondition = AddSpectrumConditionsRow(physicalSampleBo, jb5Trial.SampleData.SpectrumCondition);
        var sampleRow = AddSampleRow(physicalSampleBo, jb5SampleData, spectrumCondition);

        Biz.Interfaces.ISample physicalSample = new SampleImpl(physicalSampleBo, sampleRow)
        {
            SampleType =  SAMPLE_TYPE.Measurement
        };

        var customPropertyTitlesAndValues = new[]
            { jb5SampleData.CustomPropertyGroup1Value, jb5SampleData.CustomPropertyGroup2Value, jb5SampleData.CustomPropertyGroup3Value };
        
        customPropertyManagerForIMatch.AddCustomPropertyToSample(physicalSample, customPropertyTitlesAndValues);

        var parentStandard = standards[dependentStandardId];
        
        job.AddPhysicalSample(true, physicalSample, parentStandard, false,false, -1, true);
    }

    /// <summary>
    /// Wraps the same sample row twice. One wrapper is filed in the target folder; the other is
    /// added to the job as a dependent standard and registered for later trials. Both get the
    /// custom property values with the standard prefix.
    /// </summary>
    private void AddAsStandard(JobImpl job, Jb5Target jb5JobTarget)
    {
        var jb5SampleData = jb5JobTarget.SampleData;

        var spectrumCondition = AddSpectrumConditionsRow(sampleBo, jb5JobTarget.SampleData.SpectrumCondition);
        var sampleRow = AddSampleRow(sampleBo, jb5SampleData, spectrumCondition);

        var customPropertyTitlesAndValues = new[]
            { jb5SampleData.CustomPropertyGroup1Value, jb5SampleData.CustomPropertyGroup2Value, jb5SampleData.CustomPropertyGroup3Value };

        Biz.Interfaces.ISample standard = new SampleImpl(sampleBo, sampleRow) 
        { 
            SampleType =  SAMPLE_TYPE.Standard
        };
        
        customPropertyManagerForIMatch.AddCustomPropertyToSampleWithStandardPrefix(standard, customPropertyTitlesAndValues);
         
        
        standard.AddToFolder(standardTargetFolder);
        
        Biz.Interfaces.IDependentStandard dependentStandard = new SampleImpl(sampleBo, sampleRow)
        {
            SampleType = SAMPLE_TYPE.Standard
        };
        
        customPropertyManagerForIMatch.AddCustomPropertyToSampleWithStandardPrefix(dependentStandard, customPropertyTitlesAndValues);
        
        job.AddDependentStandard(dependentStandard, false);

        if (!standards.ContainsKey(jb5SampleData.Id)) standards.Add(jb5SampleData.Id, dependentStandard);
    }
    

    /// <summary>
    /// Builds a conditions row from the JB5 condition, including its source range. AddSampleRow
    /// later overwrites FirstValue, Step and ValuesCount for the converted spectrum. The bandpass
    /// state is derived from the row's instrument type, using UNKNOWN when none is found.
    /// </summary>
    private static Biz.Datasets.SampleDS.SpectrumConditionsRow AddSpectrumConditionsRow(Biz.Datasets.SampleDS sampleDs,
        Jb5SpectrumCondition spectrumCondition)
    {
        var spectrumConditionRow = sampleDs.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            spectrumCondition.Mode, spectrumCondition.SpecularGeometry.GetGeometryType().Code,
            spectrumCondition.SpecularGeometry.GetSpecularType().SpecularTypeCode,
            spectrumCondition.FirstValue, spectrumCondition.Step, spectrumCondition.ValuesCount, spectrumCondition.XUnit,
            spectrumCondition.YUnit, (string)spectrumCondition.Origin, spectrumCondition.Instrument.InstrumentSupplier,
            spectrumCondition.Instrument.InstrumentId, spectrumCondition.InstrumentSerialNumber,
            spectrumCondition.OriginInfo, spectrumCondition.Aperture.Name, spectrumCondition.CutOff, 0);

        var bandpassState = (spectrumConditionRow.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
        spectrumConditionRow.BandpassCorrectedState =  (int)bandpassState;

        return spectrumConditionRow;
    }
    
    /// <summary>
    /// Creates the sample row first, then converts the spectrum and adds the Sample_Spectrum and
    /// spectrum rows. If any of that throws, the sample row is removed from the BO before the
    /// exception is rethrown. The JB5 sample's own date is the timestamp for the new rows.
    /// </summary>
    private Biz.Datasets.SampleDS.SampleRow AddSampleRow(SampleBO aSampleBo, Jb5SampleData sampleData, Biz.Datasets.SampleDS.SpectrumConditionsRow spectrumConditionsRow)
    {
        var utcNow = sampleData.Date;

        var sampleRow = Jb5IMatchImporterService.CreateSampleRow(aSampleBo, sampleData.Name, utcNow);
        try
        {
            var spectrum = ConvertJb5SpectrumIntoColibriSpectrumAndUpdateSpectrumConditionsRow(sampleData, spectrumConditionsRow);
            var sampleSpectrumRow = Jb5IMatchImporterService.CreatSampleSpectrumRow(aSampleBo, utcNow, sampleRow);
            Jb5IMatchImporterService.AddSpectrumRow(aSampleBo, spectrumConditionsRow, spectrum, sampleSpectrumRow);
            return sampleRow;
        }
        catch (Exception)
        {
            aSampleBo.Sample.RemoveSampleRow(sampleRow);
            throw;
        }
    }

    private double[] ConvertJb5SpectrumIntoColibriSpectrumAndUpdateSpectrumConditionsRow(Jb5SampleData sampleData, Biz.Datasets.SampleDS.SpectrumConditionsRow spectrumConditionsRow)
    {
        var sc = sampleData.SpectrumCondition;
        log.DebugFormat("SpectrumFormat {0} {1} {2} {3}", sampleData.Name, sc.FirstValue, sc.Step, sc.ValuesCount);
        var desiredFormat = Spectrometer.Abstractions.Constants.SpectrumFormat.NewDefaultMaxRange;

        // The result of RescaleFromHundred is not assigned, so the conversion reads
        // sampleData.Spectrum as that call leaves it, converting from R3601043 to the desired
        // format.
        spectrumHelper.RescaleFromHundred(sampleData.Spectrum);
        var spectrum = spectrumHelper.ConvertSpectrumFormat(sampleData.Spectrum,
            Spectrometer.Abstractions.Constants.SpectrumFormat.R3601043, desiredFormat);

        // Pantone Live samples are only logged as an error; the import continues with their
        // spectrum.
        if (sampleData.IsFromPantoneLive) log.ErrorFormat("sample {0} is a pantone live value: spectrum will be wrong", sampleData.Name);
        
        // The conditions row takes the target format's range so that it describes the converted
        // spectrum rather than the source one.
        spectrumConditionsRow.ValuesCount = desiredFormat.ValuesCount;
        spectrumConditionsRow.Step = desiredFormat.Step;
        spectrumConditionsRow.FirstValue = desiredFormat.FirstValue;
        return spectrum;
    }

    private void CreateCustomPropertyTypeIfNeeded(Jb5Descriptor jb5Descriptor)
    {
        customPropertyManagerForIMatch.CustomPropertiesTitles = GetCustomPropertiesTitles(jb5Descriptor);
        
        foreach(var customProperty in customPropertyManagerForIMatch.CustomPropertiesTitles)
        {
            var customPropertyName = new[] { customProperty };
            if(CustomPropertyManagerForIMatch.AreCustomPropertiesDefinedForStandardAndSample(customPropertyName)) continue;
            // A title whose property type cannot be created is reported through progressInfo and
            // skipped; the import goes on.
            try
            {
                customPropertyManagerForIMatch.AddCustomPropertyTypeAndReconnect(customPropertyName);
            }
            catch
            {
                progressInfo.Invoke(String.Format(LiteralsResx.ERROR_READING_JB5_CUSTOM_PROPERTY_UNDEFINED, customProperty));
            }
        }
    }

    /// <summary>
    /// Always returns three titles, one per group. A null or empty group name falls back to the
    /// default at the same index, so an empty group 2 name gives DefaultCustomPropertiesTitles[1].
    /// </summary>
    private static string[] GetCustomPropertiesTitles(Jb5Descriptor jb5Descriptor)
    {
        return
        [
            GetCustomPropertyGroupNameOrDefault(jb5Descriptor.CustomPropertyGroup1Name, 0),
            GetCustomPropertyGroupNameOrDefault(jb5Descriptor.CustomPropertyGroup2Name, 1),
            GetCustomPropertyGroupNameOrDefault(jb5Descriptor.CustomPropertyGroup3Name, 2)
        ];
    }

    private static string GetCustomPropertyGroupNameOrDefault(string customPropertyGroupName, int index)
    {
        return !String.IsNullOrEmpty(customPropertyGroupName)
            ? customPropertyGroupName
            : CustomPropertyManagerForIMatch.DefaultCustomPropertiesTitles[index];
    }
}
