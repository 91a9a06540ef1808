/*
 * Holds the target, sample and search record lists plus six tag strings. The lists are get-only
 * and start empty, so they are filled in place; the tags stay null until set.
 */
using System.Collections.Generic;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxListSection
{
    public List<SmnxBaseData> TargetBaseDataList { get; } = new List<SmnxBaseData>();
    public List<SmnxBaseData> SampleBaseDataList { get; } = new List<SmnxBaseData>();
    public List<SmnxBaseData> SearchBaseDataList { get; } = new List<SmnxBaseData>();
    public string TagTgts { get; set; }
    public string TagTgte { get; set; }
    public string TagSpls { get; set; }
    public string TagSple { get; set; }
    public string TagSrhs { get; set; }
    public string TagSrhe { get; set; }
}
