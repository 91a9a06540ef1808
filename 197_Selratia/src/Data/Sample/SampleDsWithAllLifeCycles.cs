/*
 * Typed sample dataset that returns its sample rows without the archived and historized ones.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;

namespace Selratia.Data.Sample;

public class SampleDsWithAllLifeCycles : SampleDS
{
	public IReadOnlyList<SampleRow> GetWithoutArchivedAndHistorized()
	{
		return Sample.GetWithoutArchivedAndHistorized();
	}
}
