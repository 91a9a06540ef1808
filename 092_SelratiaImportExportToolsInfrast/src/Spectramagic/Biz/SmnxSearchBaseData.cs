/*
 * Wraps a record list that the constructor creates empty and that can't be replaced;
 * SearchDataCount is set separately and isn't tied to the list's Count.
 */
using System.Collections.Generic;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxSearchBaseData
{
    public SmnxSearchBaseData()
    {
        this.SearchBaseDataList = new List<SmnxBaseData>();
    }

    public int SearchDataCount { get; set; }
    public IList<SmnxBaseData> SearchBaseDataList { get; }
}
