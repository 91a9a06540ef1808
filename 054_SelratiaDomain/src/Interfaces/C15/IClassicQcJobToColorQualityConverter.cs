/*
 * Turns one classic QC job, addressed by Guid, into a list of ColorQuality entities
 * asynchronously. The caller supplies conversion settings, a ColorQuality template, a progress
 * sink and a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Threading.Tasks;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.C15
{
    /// <summary>
    /// Converts a classic QcJob to ColorQualities
    /// </summary>
    public interface IClassicQcJobToColorQualityConverter
    {
        Task<List<ColorQuality>> ConvertAsync(
            Guid qcJobOid,
            QcJobConversionSettings qcJobConversionSettings,
            ColorQuality template,
            IProgress<ProgressInformation> progress,
            CancellationToken ct);
    }
}
