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

/// <summary>
/// Maps master standards of one folder into a SampleBO dataset, logging the time each stage takes.
/// </summary>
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

		watch.Restart();
		var sampleFilterSet = new SampleFilterSet();
		sampleFilterSet.AddFolderPks(folderOid);
		// The filter lists allowed statuses, so every status not in the exclude list is added; an
		// empty exclude list keeps all statuses.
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

		SampleBO sampleBo = new SampleBO();
		foreach (MasterStandard masterStandard in lsms)
		{
			// Arguments are positional in the generated row column order; fields not held on
			// MasterStandard get fixed values such as 0, 100 opacity and a factor of 1.0.
			sampleBo.Sample.AddSampleRow(masterStandard.Oid, 
				masterStandard.SampleType, 
				masterStandard.SubstrateOid,
				masterStandard.WhitebaseOid, 
				masterStandard.Name, 
				masterStandard.Memo, 
				masterStandard.Contrast,
				masterStandard.Thickness,
				masterStandard.Viscosity,
				masterStandard.Topcoat,
				masterStandard.Titer,
				0,
				masterStandard.Contact,
				masterStandard.L, 
				masterStandard.a, 
				masterStandard.b,
				masterStandard.C, 
				masterStandard.h, 
				masterStandard.Offset_L,
				masterStandard.Offset_a,
				masterStandard.Offset_b,
				masterStandard.Offset_C,
				masterStandard.Offset_h, 
				masterStandard.Offset_Gloss,
				masterStandard.CreationDate,
				masterStandard.ModificationDate,
				masterStandard.ColorPreview,
				masterStandard.SelectedCalibration,
				masterStandard.BatchAmount,
				masterStandard.Metallic,
				100, // Opacity
				null, // DefaultWorkingfolderOid
				masterStandard.GroupingSampleOid, 
				masterStandard.MyId,
				null, // SubstrateOwnerFolder
				(int)masterStandard.Status,
				masterStandard.ExpirationDate,
				masterStandard.Concentration, // Concentration
				1.0, 
				masterStandard.RenderCorrection, 
				masterStandard.SampleCode,
				(int)masterStandard.FormulationType, 
				(int)masterStandard.ColorimetrySampleType,
				masterStandard.ManuallyChanged,
				null, // LastSampleRecipe
				masterStandard.SamplingAmount, // RemainingSampleAmount 
				masterStandard.FormulationParametersBlob // ExpertSystemParameterBlob
			);
		}
		watch.Stop();
		log.Debug("Map to dataset: " + watch.Elapsed);
		return sampleBo;
	}
}
