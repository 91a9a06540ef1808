/*
 * Declares how Whitebase samples are created: as a copy of an existing one, from explicit sample
 * fields, or as a bare instance.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

namespace Selratia.Domain.Interfaces.Factory;

public interface IWhitebaseFactory : IEntityFactoryBase<Whitebase>
{
    Whitebase Create(Whitebase whitebase);

    /// <summary>
    /// creationDate is required here, unlike modificationDate, and there is no technology, factor
    /// or custom-property parameter.
    /// </summary>
    Whitebase Create(string myId, string name, string memo, DateTime creationDate, DateTime? modificationDate,
        SampleLifeCycleStatus status, IList<Measurement> measurements, double? contrast, BlobSample blobSample);

    Whitebase CreateWhitebase();
}
