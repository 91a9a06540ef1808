/*
 * Declares an async import that reads a stream with QTX settings into Standard entities for one
 * folder. Progress and the token are optional and default to null and none.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Tuples;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport;

public interface IQtxImporter
{
  Task<IReadOnlyCollection<Standard>> ImportAsync(
    Stream stream,
    QtxImportSettingsTuple qtxImportSettingsTuple,
    Guid standardFolderOid,
    IReadonlyCommonSpectrumCondition spectrumConditionOverride,
    IProgress<ProgressInformation> progress = null,
    CancellationToken ct = default);
}
