/*
 * Creates a Standard from a template sample, new measurements and optional custom properties, with
 * folder type, folder Guid and element name; the token defaults to none.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz;

public interface IStandardService
{
    Task<Standard> CreateStandardAsync(Sample standardTemplate, IList<Measurement> newMeasurements, Dictionary<string, Property> optionalCustomProperties,
        FolderType folderType, Guid folderOid, string elementName, CancellationToken ct = default(CancellationToken));
}
