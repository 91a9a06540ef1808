/*
 * Wraps a record list that the constructor creates empty and that can't be replaced;
 * SampleDataCount is set separately and isn't tied to the list's Count.
 */
using System.Collections.Generic;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxSampleBaseData
{
    public SmnxSampleBaseData()
    {
        this.SampleBaseDataList = new List<SmnxBaseData>();
    }

    public int SampleDataCount { get; set; }
    public IList<SmnxBaseData> SampleBaseDataList { get; }
}
