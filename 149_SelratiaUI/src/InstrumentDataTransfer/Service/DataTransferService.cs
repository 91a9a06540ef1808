/*
 * Converts between a transfer DTO and the stored domain objects, in both directions. A DTO can be
 * saved either as a standard on the default sample or as a color quality job built from the
 * default template. In the job case, the DTO's own spectrum becomes the target and each batch
 * becomes one sample sequence. A stored standard can also be read back into a DTO, and its
 * geometry is translated back through MapSpecularGeometryType. The save paths persist child
 * measurements, targets and sequences before the parent that refers to them. The only state is the
 * injected factories and repositories.
 */
using System.Runtime.InteropServices;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Interfaces;
using Selratia.Ui.InstrumentDataTransfer.Extensions;

namespace Selratia.Ui.InstrumentDataTransfer.Service;

public class DataTransferService : IDataTransferService
{
    /// <summary>
    /// Injected collaborators, assigned once in the constructor and never reassigned, so the
    /// service keeps no per-call state between methods.
    /// </summary>
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IStandardRepository standardRepository;
    private readonly IStandardService standardService;
    private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
    private readonly ISampleRepository sampleRepository;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
    private readonly IJobSequenceFactory jobSequenceFactory;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IJobMeasurementRepository jobMeasurementRepository;
    private readonly IJobSequenceRepository jobSequenceRepository;
    private readonly IJobTargetFactory jobTargetFactory;
    private readonly IJobTargetRepository jobTargetRepository;
    private readonly IMeasurementExtFactory measurementExtFactory;

    public DataTransferService(IStandardRepository standardRepository, ISpectrumConditionFactory spectrumConditionFactory, IStandardService standardService,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory, ISampleRepository sampleRepository, IColorQualityFactory colorQualityFactory,
        IColorQualityRepository colorQualityRepository, IJobMeasurementDataFactory jobMeasurementDataFactory, IJobSequenceFactory jobSequenceFactory,
        IJobMeasurementFactory jobMeasurementFactory, IJobMeasurementRepository jobMeasurementRepository, IJobSequenceRepository jobSequenceRepository,
        IJobTargetFactory jobTargetFactory, IJobTargetRepository jobTargetRepository, IMeasurementExtFactory measurementExtFactory)
    {
        this.standardRepository = standardRepository;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.standardService = standardService;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.sampleRepository = sampleRepository;
        this.colorQualityFactory = colorQualityFactory;
        this.colorQualityRepository = colorQualityRepository;
        this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        this.jobSequenceFactory = jobSequenceFactory;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.jobMeasurementRepository = jobMeasurementRepository;
        this.jobSequenceRepository = jobSequenceRepository;
        this.jobTargetFactory = jobTargetFactory;
        this.jobTargetRepository = jobTargetRepository;
        this.measurementExtFactory = measurementExtFactory;
    }

    /// <summary>
    /// Builds a spectrum condition from the DTO's measurement parameters and wraps the single
    /// spectrum in an importer measurement. It then creates the standard through the standard
    /// service, overrides its dates and folder, and saves it.
    /// </summary>
    public async Task SaveStandardAsync(StandardAndJobDetailsDto standardAndJobDetailsDto, Guid? folderOid, FolderType folderType, CancellationToken ct)
    {
        // The wavelength layout comes from start, step and point count; GetStandardDetailsDto
        // reads the same three values back from the stored format.
        var spectrumFormat = SpectrumFormat.GetSpectrumFormat(standardAndJobDetailsDto.MeasurementParameters.Start, standardAndJobDetailsDto.MeasurementParameters.Step,
            standardAndJobDetailsDto.MeasurementParameters.Points);
        var geometryType = standardAndJobDetailsDto.MeasurementParameters.GetGeometryType();
        var specularType = standardAndJobDetailsDto.MeasurementParameters.GetSpecularType();
        var spectrumOriginType = standardAndJobDetailsDto.SpectrumOriginType;
        var instrumentType = standardAndJobDetailsDto.MeasurementParameters.InstrumentType;
        var serialNumber = standardAndJobDetailsDto.MeasurementParameters.SerialNumber;
        var measurementArea = standardAndJobDetailsDto.MeasurementParameters.MeasurementArea;
        var filterTypeCombined = standardAndJobDetailsDto.MeasurementParameters.GetFilterTypeCombined();
        var uvCutOff = standardAndJobDetailsDto.MeasurementParameters.GetUvCutOff();
        var bandpassCorrectedState = standardAndJobDetailsDto.MeasurementParameters.BandpassCorrectedState;

        var condition = spectrumConditionFactory.Create(spectrumFormat, geometryType, specularType, spectrumOriginType, instrumentType, serialNumber, measurementArea,
            filterTypeCombined.Filter, filterTypeCombined.FilterCutoff, uvCutOff, bandpassCorrectedState);
        
        var creationTime = standardAndJobDetailsDto.CreationTime;
        // The measurement holds exactly one spectrum, the DTO's own; batches are not used on this
        // path.
        var measurement = ifrxImporterMeasurementFactory.Create(condition, [standardAndJobDetailsDto.Spectrum], null, creationTime);
        // Gloss is the only extension value passed, as the nineteenth argument; every other slot
        // is null.
        var measurementExt = measurementExtFactory.Create(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            standardAndJobDetailsDto.Gloss, null);
        measurement.SetMeasurementExt(measurementExt);

        // Every imported standard hangs off the same fixed default standard sample rather than a
        // sample taken from the DTO.
        var sample = await sampleRepository.GetSingleAsync(DEFAULT_ITEMS.DEFAULT_STANDARD_OID, ct).ConfigureAwait(false);
        var standard = await standardService.CreateStandardAsync(sample, [measurement], null, folderType, folderOid ?? Guid.Empty, standardAndJobDetailsDto.Name, ct);
        
        // The creation date is replaced only when the DTO carries one; otherwise whatever
        // CreateStandardAsync set is kept. The modification date below follows the same rule.
        if (creationTime != null)
        {
            standard.CreationDate = creationTime.Value;
        }
        
        if (standardAndJobDetailsDto.ModifiedTime != null)
        {
            standard.ModificationDate = standardAndJobDetailsDto.ModifiedTime.Value;
        }
        
        standard.FolderOid = folderOid;
        // Saving comes last so the date and folder overrides made above are part of the persisted
        // standard.
        await standardRepository.SaveAsync(standard, ct);
    }

    /// <summary>
    /// Creates a color quality job from the default template. The DTO's spectrum becomes a
    /// Standard-classified measurement inside the job target. Each batch becomes a
    /// Sample-classified measurement in its own sequence. Each measurement, the target and each
    /// sequence are saved before the job itself.
    /// </summary>
    public async Task SaveColorQualityJobAsync(StandardAndJobDetailsDto standardAndJobDetailsDto, Guid? folderOid, FolderType folderType, CancellationToken ct)
    {
        var instrumentType = standardAndJobDetailsDto.MeasurementParameters.InstrumentType;
        var serialNumber = standardAndJobDetailsDto.MeasurementParameters.SerialNumber;
        var aperture = standardAndJobDetailsDto.MeasurementParameters.MeasurementArea;
        // Both the geometry type and the specular type are derived from the same combined geometry
        // enum.
        var colorQualityGeometryType = standardAndJobDetailsDto.MeasurementParameters.SpecularGeometryTypeEnum.ToColorQualityGeometryType();
        var colorQualitySpecularType = standardAndJobDetailsDto.MeasurementParameters.SpecularGeometryTypeEnum.ToColorQualitySpecularTypeEnum();
        // The filter type here is looked up from the UV cut-off code, whereas SaveStandardAsync
        // uses the combined filter and its cut-off.
        var colorQualityFilterType = ColorQualityFilterType.GetFilterTypeByCode(standardAndJobDetailsDto.MeasurementParameters.GetUvCutOff());
        var creationTime = standardAndJobDetailsDto.CreationTime;
        var modifiedTime = standardAndJobDetailsDto.ModifiedTime;

        var template = await colorQualityRepository.GetOrCreateDefaultTemplateAsync(ct).ConfigureAwait(false);
        // The template is fixed up before the job is created from it, so the job copies the
        // upgraded settings and conditions.
        template.FixAndUpgrade();
        var job = colorQualityFactory.CreateFromTemplate(template);
        // The template's default condition is kept for the batch sequences, while the preview and
        // target below use the job's own default condition.
        var jobCondition = template.DefaultCondition;
        // The bandpass state is converted through the Specify, spectrometer and color quality enum
        // spaces in turn to reach the type this factory expects.
        var jmd = jobMeasurementDataFactory.CreateSingle(standardAndJobDetailsDto.Spectrum, colorQualitySpecularType, colorQualityGeometryType,
            ColorQualitySpectrumOriginType.Measured, instrumentType, serialNumber, aperture, colorQualityFilterType, standardAndJobDetailsDto.Gloss, null, null,
            standardAndJobDetailsDto.MeasurementParameters.BandpassCorrectedState.ConvertToSpecify().ConvertToSpectrometer().ConvertToColorQuality());
        var jobMeasurement = jobMeasurementFactory.Create(jmd, null, null, null, MeasurementClassification.Standard, null, null, null, creationTime, modifiedTime,
            null, null, [], [], null);

        // The color preview is calculated before the save, so the stored measurement already
        // includes it.
        jobMeasurement.CalculateColorPreviewForCondition(job.DefaultCondition);
        await jobMeasurementRepository.SaveAsync(jobMeasurement, ct);
        
        job.FolderOid = folderOid;
        job.Name = standardAndJobDetailsDto.Name;
        if (creationTime != null)
        {
            job.CreationDate = creationTime.Value;
        }

        // Unlike the creation date, the modification date is assigned even when the DTO gives
        // none, which leaves it null.
        job.ModificationDate = modifiedTime;
        // The target takes the job's limit template, its default condition and a list copy of its
        // conditions, with the standard measurement as its only member.
        var target = jobTargetFactory.CreateTarget(job.JobTypeEnum, null, [jobMeasurement], job.Settings.LimitTemplate, job.DefaultCondition, job.Conditions.ToList());
        await jobTargetRepository.SaveAsync(target, ct);
        // The target is saved first and then attached, so the job refers to an already-persisted
        // target when it is saved at the end.
        job.SetTarget(target);

        // With an empty Batches collection the job is saved with its target and no sample
        // sequences.
        foreach (var batch in standardAndJobDetailsDto.Batches)
        {
            // Spectrum, gloss, instrument type and bandpass state come from the batch. Serial
            // number, aperture, geometry and filter are reused from the standard's parameters.
            var jobMeasurementData = jobMeasurementDataFactory.CreateSingle(batch.Spectrum, colorQualitySpecularType, colorQualityGeometryType,
                ColorQualitySpectrumOriginType.Measured, batch.MeasurementParameters.InstrumentType, serialNumber, aperture, colorQualityFilterType, batch.Gloss, null, null,
                batch.MeasurementParameters.BandpassCorrectedState.ConvertToSpecify().ConvertToSpectrometer().ConvertToColorQuality());
            var sampleMeasurement = jobMeasurementFactory.Create(jobMeasurementData, null, null, null, MeasurementClassification.Sample, null, null, null, creationTime, modifiedTime,
                null, null, [], [], null);
            await jobMeasurementRepository.SaveAsync(sampleMeasurement, ct);
            
            var sampleSequence = jobSequenceFactory.CreateSequence(job.JobTypeEnum, null, [sampleMeasurement], jobCondition);
            // When the saved measurement already names a sequence, the new sequence takes that oid
            // so that both records point to the same id.
            if (sampleMeasurement.JobSequenceOid != null)
            {
                sampleSequence.Oid = sampleMeasurement.JobSequenceOid.Value;
            }

            await jobSequenceRepository.SaveAsync(sampleSequence, ct);
            
            // Adds the sequence to the job or replaces an existing one; the repository is passed
            // in for that step.
            job.AddOrReplaceNewSequence(colorQualityRepository, sampleSequence, null);
        }
        
        // Attribute properties are touched just before the final save of the job aggregate.
        job.TouchAttributeProperties();
        await colorQualityRepository.SaveAsync(job, ct);
    }

    /// <summary>
    /// Reads a standard back into a DTO. It waits synchronously on the repository lookup and takes
    /// only the first match.
    /// </summary>
    public StandardAndJobDetailsDto GetStandardDetailsDto(Guid standardOid)
    {
        var standard = standardRepository.GetByOidsAsync([standardOid]).Result.FirstOrDefault();
        if (standard == null)
        {
            // An unknown oid yields an empty DTO rather than null, so callers must check the
            // fields to tell this case apart.
            return new StandardAndJobDetailsDto();
        }

        // Only the first measurement and its first spectrum over white are used. A standard with
        // no measurements or no spectra makes First throw InvalidOperationException.
        var spectrumCondition = standard.Measurements.First().SpectraOverWhite.First().Measurement.GetSpectrumCondition();
        var measurementExt = standard.Measurements.First().MeasurementExt;
        // Fields the spectrum condition does not carry are returned as empty strings, including
        // the measurement area that the save paths use as the aperture.
        return new StandardAndJobDetailsDto
        {
            Name = standard.Name,
            Guid = standard.Oid,
            CreationTime = standard.CreationDate,
            ModifiedTime = standard.ModificationDate,
            Spectrum = standard.Measurements.First().SpectraOverWhite.First().SpectralData,
            Gloss = measurementExt?.Gloss,
            GlossAngle = measurementExt?.Gloss == null ? null : 60,
            MeasurementParameters = new MeasurementParametersDto
            {
                InstrumentName = spectrumCondition.GetInstrumentType()?.InstrumentId,
                Manufacturer = "",
                Model = "",
                SerialNumber = spectrumCondition.GetInstrumentSerialNumber(),
                FirmwareVersion = "",
                SpecularGeometryTypeEnum = MapSpecularGeometryType(spectrumCondition.GetSpecularGeometryType()),
                MeasurementSpot = "",
                MeasurementArea = "",
                FilterTypeCombinedEnum = spectrumCondition.GetFilterTypeCombined().Code,
                NumberOfFlashes = "",
                MeasurementType = "",
                MeasurementSource = "",
                GlassCompensation = "",
                Correlation = "",
                Start = spectrumCondition.GetSpectrumFormat().FirstValue,
                Step = spectrumCondition.GetSpectrumFormat().Step,
                Points = spectrumCondition.GetSpectrumFormat().ValuesCount,
                Mode = ""
            }
        };
    }

    /// <summary>
    /// Maps the stored geometry code to the DTO's geometry enum by comparing it against the known
    /// color quality geometry codes in turn. The first match wins, and any unmatched code falls
    /// through to Unknown.
    /// </summary>
    private static SpecularGeometryTypeEnum MapSpecularGeometryType(SpecularGeometryType specularGeometryType)
    {
        // For the d/8 geometry, the default specular class chooses the variant: SPIN gives D8Sci
        // and SPEX gives D8Sce.
        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8.Code)
        {
            if (specularGeometryType.GetGeometryType().DefaultSpecularTypeClass == SpecularType.SPIN)
            {
                return SpecularGeometryTypeEnum.D8Sci;
            }
           
            if (specularGeometryType.GetGeometryType().DefaultSpecularTypeClass == SpecularType.SPEX)
            {
                return SpecularGeometryTypeEnum.D8Sce;
            }
            
            // Any other specular class on d/8 also maps to D8Sci.
            return SpecularGeometryTypeEnum.D8Sci;
        }

        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_45_0.Code)
        {
            return SpecularGeometryTypeEnum.FortyFiveZero;
        }

        // The combined SCI/SCE code is checked separately from plain d/8, because it carries a
        // different code.
        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D8_SCI_SCE.Code)
        {
            return SpecularGeometryTypeEnum.D8SciSce;
        }

        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_0_0.Code)
        {
            return SpecularGeometryTypeEnum.ZeroZero;
        }

        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_D0.Code)
        {
            return SpecularGeometryTypeEnum.DZero;
        }

        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_TRANSMISSION.Code)
        {
            return SpecularGeometryTypeEnum.Transmission;
        }

        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA3_Circular.Code)
        {
            return SpecularGeometryTypeEnum.Ma3Circular;
        }

        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA4_Circular.Code)
        {
            return SpecularGeometryTypeEnum.Ma4Circular;
        }
                
        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA5_Planar.Code)
        {
            return SpecularGeometryTypeEnum.Ma5Planar;
        }
                
        if (specularGeometryType.GetGeometryType().Code == ColorQualitySpecularGeometryType.ColorQualityGeometryType.GEOMETRY_MA6_Planar.Code)
        {
            return SpecularGeometryTypeEnum.Ma6Planar;
        }
                
        // Reached when the code matches none of the ten listed geometries.
        return SpecularGeometryTypeEnum.Unknown;
    }
}
