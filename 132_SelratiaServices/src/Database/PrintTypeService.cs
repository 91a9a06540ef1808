/*
 * Gives standard samples a print type: a standard without a blob sample gets a new one set to
 * SpotColor, and one whose print type is Undefined is switched to SpotColor.
 * SetPrintTypeForUndefinedAsync first collects the oids of all standards through a light
 * navigation query, split into chunks of at most 1000. For each chunk it reloads those standards,
 * edits them in memory and saves the chunk before moving on. Any exception ends the run with -1,
 * and chunks already saved are not rolled back by this code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Database;

public class PrintTypeService
{
    private readonly IStandardRepository repository;
    private readonly IColibriLogger log;

    public PrintTypeService(IStandardRepository repository, IColibriLogger log)
    {
        this.repository = repository;
        this.log = log;
    }

    /// <summary>
    /// For "List insert" purpose, some standards have BlobSample==Null or PrintType == Undefined
    /// set any standards with Null or Invalid with Print type set to Spot.Color
    /// </summary>
    /// <returns>number of samples changed, or -1 on error</returns>
    public async Task<int> SetPrintTypeForUndefinedAsync(CancellationToken cancellationToken)
    {
        try
        {
            // Working chunk by chunk bounds both the key list per query and the number of entities
            // per save.
            var standardOidsInChunks = await GetStandardOidsInChunks(cancellationToken).ConfigureAwait(false);
            var count = 0;
            foreach (var standardOidsChunk in standardOidsInChunks)
            {
                // Unlike the oid query, measurements are not excluded and ForNavigation is not
                // set, so the standards are loaded with their blob sample data.
                var filterSet = new SampleFilterSet
                {
                    ExcludeBreakdowns = true,
                    ExcludeCustomProperties = true,
                    ExcludePrivateCustomProperties = true,
                    ExcludeSamplesInResults = true,
                    ExcludeSubstrate = true,
                    ExcludeWhitebase = true
                };

                filterSet.AddPrimaryKeys(standardOidsChunk);
                var standards = await repository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
                foreach (var standard in standards)
                {
                    if (standard.BlobSample is null)
                    {
                        standard.BlobSample = new BlobSample {PrintType = ClassicPrintTypeEnum.SpotColor};
                        count++;
                    }
                    else if (standard.BlobSample.PrintType == ClassicPrintTypeEnum.Undefined)
                    {
                        standard.BlobSample.PrintType = ClassicPrintTypeEnum.SpotColor;
                        count++;
                    }
                }

                // The whole chunk is saved, including standards that were not changed.
                await repository.SaveAsync(standards, cancellationToken).ConfigureAwait(false);
            }

            log.DebugFormat("Print type set to spot color for {0} standards", count);
            // Counts only standards that were changed, so 0 means every standard already had a
            // defined print type.
            return count;
        }
        catch (Exception e)
        {
            log.Error(e);
            // -1 keeps a failure distinct from a run that changed nothing.
            return -1;
        }
    }

    private async Task<List<List<Guid>>> GetStandardOidsInChunks(CancellationToken cancellationToken)
    {
        var standardOidsInChunks = new List<List<Guid>>();
        var filterSet = new SampleFilterSet
        {
            ExcludeBreakdowns = true,
            ExcludeCustomProperties = true,
            ExcludePrivateCustomProperties = true,
            ExcludeSamplesInResults = true,
            ExcludeSubstrate = true,
            ExcludeWhitebase = true,
            ExcludeMeasurements = true,
            ForNavigation = true
        };

        filterSet.AddSampleType(SAMPLE_TYPE.Standard);

        // With 2500 standards the chunks hold 1000, 1000 and 500 oids; with none the list is empty
        // and the caller returns 0.
        const int chunkSize = 1000;
        var counter = 0; // indicates the number of the standard oid inside the current std oid list
        // Stays null until the first standard, but counter starts at 0, so a list is always
        // created before the first Add.
        List<Guid> standardOidsForCurrentChunk = null; // standard oid list
        var standards = await repository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        foreach (var standard in standards)
        {
            if (counter == 0)
            {
                standardOidsForCurrentChunk = new List<Guid>();
                standardOidsInChunks.Add(standardOidsForCurrentChunk);
            }

            counter++;
            standardOidsForCurrentChunk.Add(standard.Oid);
            // Resetting after the 1000th oid makes the next standard open a new list.
            if (counter >= chunkSize)
                counter = 0;
        }

        return standardOidsInChunks;
    }
}
