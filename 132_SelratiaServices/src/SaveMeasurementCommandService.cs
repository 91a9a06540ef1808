/*
 * Checks whether a standard name is already used in a folder, and saves a job measurement as a new
 * standard in a folder. Both methods go through the standard repository; saving first builds the
 * standard with the factory, then sets its folder, then persists it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;

namespace Selratia.Services
{
    public class SaveMeasurementCommandService
    {
        private readonly IStandardRepository standardRepository;
        private readonly IStandardFactory standardFactory;
        private readonly IColibriLoggerSingleton logger;

        public SaveMeasurementCommandService(
            IStandardRepository standardRepository,
            IStandardFactory standardFactory,
            IColibriLoggerSingleton logger)
        {
            this.standardRepository = standardRepository;
            this.standardFactory = standardFactory;
            this.logger = logger;
        }

        public async Task<bool> NameExistsInFolderAsync(String name, Guid folderOid, CancellationToken ct)
        {
            // All standards of the folder are loaded and their names compared in memory with
            // case-sensitive ordinal equality, so "Red" and "red" do not match.
            return (await standardRepository.GetByFolderAsync(folderOid,
                true, true, new List<SampleLifeCycleStatus>(), true, logger, true, ct)).Any(x => x.Name == name);
        }

        public async Task<Int32> SaveSampleAsStandardAsync(JobMeasurement jobMeasurement, Guid folderOid, AmountTypeEnum amountTypeEnum, CancellationToken ct)
        {
            Standard standard = standardFactory.Create(jobMeasurement, amountTypeEnum);
            // The folder is set after the factory call, so the requested folder is what gets
            // saved.
            standard.FolderOid = folderOid;
            // The repository's integer result is passed back unchanged.
            return await standardRepository.SaveAsync(standard, ct);
        }
    }
}
