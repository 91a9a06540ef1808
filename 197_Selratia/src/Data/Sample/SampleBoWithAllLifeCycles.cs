/*
 * A sample business object built from a DataSet that also exposes its sample rows without the
 * archived and historized ones.
 */
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Data.Sample;

public class SampleBoWithAllLifeCycles : Selratia.BusinessObject.SampleBO
{
	public SampleBoWithAllLifeCycles(DataSet sample) : base(sample)
	{
	}

	public IReadOnlyList<SampleDS.SampleRow> GetWithoutArchivedAndHistorized()
	{
		return this.Sample.GetWithoutArchivedAndHistorized();
	}
}
