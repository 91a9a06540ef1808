/*
 * Declares how Substrate entities are constructed: a 100 percent white substrate for a given
 * spectrum format, copies from a Substrate or a JobSubstrate, a full build from sample fields, a
 * calibration variant and a bare instance. The two long overloads take the same parameters in the
 * same order, so a caller picks an ordinary or a calibration substrate by method name alone.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Tracking;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISubstrateFactory : IEntityFactoryBase<Substrate>
{
    Substrate Create100PercentWhiteSubstrate(SpectrumFormat spectrumFormat);
    Substrate CreateSubstrate(Substrate substrate);
    Substrate CreateSubstrate(JobSubstrate jobSubstrate);

    /// <summary>
    /// Of the members here, only this method and CreateCalibrationSubstrate take explicit
    /// measurements, a blob sample and custom properties, and both creation and modification dates
    /// are nullable.
    /// </summary>
    Substrate CreateSubstrate(string myId, string name, string memo, SampleLifeCycleStatus status,
        IList<Measurement> measurements,
        SAMPLE_TECHNOLOGY? sampleTechnology, double? substrateFactor, DateTime? creationDate,
        DateTime? modificationDate, double? contrast, BlobSample blobSample,
        Dictionary<string, DomainCustomProperty> customProperties);

    Substrate CreateCalibrationSubstrate(string myId, string name, string memo,
        SampleLifeCycleStatus status, IList<Measurement> measurements, SAMPLE_TECHNOLOGY? sampleTechnology,
        double? substrateFactor, DateTime? creationDate, DateTime? modificationDate, double? contrast,
        BlobSample blobSample, Dictionary<string, DomainCustomProperty> customProperties);


    Substrate CreateSubstrate();
}
