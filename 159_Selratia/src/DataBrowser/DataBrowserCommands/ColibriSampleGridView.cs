/*
 * Presents the samples for a list of OIDs through the sample grid-view interface. The constructor
 * loads them into one SampleBO, and row handles are plain indexes into its Sample table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class ColibriSampleGridView : ISampleGridView
    {
        public readonly SampleBO SampleBo;

        public int[] GetSelectedRows() => Enumerable.Range(0, SampleBo.Sample.Count).ToArray();  //all samples to be treated as selected

        public SampleDS.SampleRow GetDataRow(int rowHandle) => SampleBo.Sample[rowHandle];

        public ColibriSampleGridView(List<Guid> sampleOids)
        {
            SampleBo = Samples.GetSamplesByListOfSampleOids(sampleOids);
        }
    }
}
