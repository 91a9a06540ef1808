/*
 * Holds one record of the kind SmnxListSection keeps in its target, sample and search lists:
 * header values, color data, instrument attributes, tolerance settings, titles, gloss and haze,
 * plus Tag and TagEnd strings. Readonly and get-only members are created with the object and can't
 * be swapped, so code fills them in place. The IList and array properties stay null until
 * assigned, and nothing here ties DataCount, SupplementaryCount or other counts to the lengths of
 * the collections beside them.
 */
using System.Collections.Generic;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;


namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxBaseData
{
    public string Tag { get; set; }
    /// <summary>
    /// Unlike the other object members, Xyz is a writable field, so it can be replaced as well as
    /// filled.
    /// </summary>
    public SmnxXyz Xyz = new SmnxXyz();
    public int Number { get; set; }
    public string Name { get; set; }
    public string Comment { get; set; }
    public byte TargetSample { get; set; }
    public byte DemoRef { get; set; }
    /// <summary>
    /// ColorDatas is a list that is null until assigned, while ColorData is a single readonly
    /// instance; nothing here copies one into the other.
    /// </summary>
    public IList<SmnxColorData> ColorDatas { get; set; }
    public readonly SmnxColorData ColorData = new SmnxColorData();
    public int PseudoColor { get; set; }
    public int GraphColor { get; set; }
    public string ImageFilepath { get; set; }
    public float PointX { get; set; }
    public float PointY { get; set; }
    public int MarkColor { get; set; }
    public int DataCount { get; set; }
    public int OutputCount { get; set; }
    public int Classify { get; set; }
    public int MaximumWaveLength { get; set; }
    public int Pitch { get; set; }
    public int MinimumWaveLength { get; set; }
    /// <summary>
    /// Keyed by attribute id, so Add with an id already present throws ArgumentException while the
    /// indexer overwrites; the Id inside each value isn't checked against its key.
    /// </summary>
    public Dictionary<SmnxInstrumentAttribute.InstrumentAttribute, SmnxInstrumentAttribute> InstrumentAttributeList { get; } = new();
    public int TargetNumber { get; set; }
    public string TargetName { get; set; }
    public int Dummy { get; set; }
    public int Dummy2 { get; set; }
    public string FolderName { get; set; }
    public readonly SmnxAutoTolerance AutoTolerance = new SmnxAutoTolerance();
    public SmnxToleranceParameterBank ToleranceParameterBank { get; set; }
    public IList<SmnxToleranceItem> ToleranceItem { get; set; }
    public IList<SmnxToleranceParameter> ToleranceParameter { get; set; }
    public int MasterTargetNumber { get; set; }
    public string MasterTargetName { get; set; }
    public int SupplementaryCount { get; set; }
    public string[] Title { get; set; }
    public string[] NumericTitle { get; set; }
    public bool[] Numeric { get; set; }
    public byte VisualJudgment { get; set; }
    public string UserName { get; set; }
    public string UniqueId { get; set; }
    public double Gloss { get; set; }
    public readonly SmnxGanzParameter GanzParameter = new SmnxGanzParameter();
    public readonly SmnxHaze HazeCount = new SmnxHaze();
    public double Uuid { get; set; }
    public string TagEnd { get; set; }
}
