/*
 * Builds a SampleBO from master standards read from the repository, filtered by one folder and by
 * life-cycle status. Each of its four phases is timed and logged at debug level: creating the
 * repository, building the filter, reading the data and mapping the rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;

namespace Selratia.Data.Sample;

internal class SampleDataSetMapper
{
	public static SampleBO GetSamplesByFolder(Guid folderOid, List<SampleLifeCycleStatus> excludeSampleLifeCycleStati)
	{
		IColibriLogger log = ServiceLocator.ObjectFactory.CreateLogger(typeof(SampleDataSetMapper));
		Stopwatch watch = new Stopwatch();
		watch.Start();
		IMasterStandardRepository masterStandardRepository = ServiceLocator.ObjectFactory.Create<IMasterStandardRepository>();		
		watch.Stop();
		log.Debug("Create proxy: " + watch.Elapsed);

		// Restart sets the watch back to zero, so each logged time covers only its own phase.
		watch.Restart();
		var sampleFilterSet = new SampleFilterSet();
		sampleFilterSet.AddFolderPks(folderOid);
		// Every status in AllStatesList that is not in the exclusion list is added. An empty
		// exclusion list therefore filters on all statuses.
		foreach (SampleLifeCycleStatus sampleLifeCycleStatus in SampleLifeCycleStatus.AllStatesList)
		{
			if (!excludeSampleLifeCycleStati.Contains(sampleLifeCycleStatus))
			{
				sampleFilterSet.AddStatus(sampleLifeCycleStatus.StatusEnum);
			}
		}

		watch.Stop();
		log.Debug("Create Filter: " + watch.Elapsed);

		watch.Restart();
		IList<MasterStandard> lsms = masterStandardRepository.GetByFilter(sampleFilterSet, CancellationToken.None);
		watch.Stop();
		log.Debug("Proxy read: " + watch.Elapsed);

		watch.Restart();

		// Produces one sample row per master standard, in the order the repository returns them.
		SampleBO sampleBo = new SampleBO();
		foreach (MasterStandard masterStandard in lsms)
		{
			// Each property goes to the column of its name; the fields not held on MasterStandard get
			// fixed values: technology 0 and a substrate factor of 1.0 (the sample table has no opacity).
			var sampleRow = sampleBo.Sample.AddSampleRow(masterStandard);
			sampleRow.Technology = 0;
			sampleRow.SubstrateFactor = 1.0;
		}
		watch.Stop();
		log.Debug("Map to dataset: " + watch.Elapsed);
		return sampleBo;
	}
}
