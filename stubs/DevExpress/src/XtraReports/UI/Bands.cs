// Stand-in written for this project for DevExpress (DevExpress.XtraReports.UI): the bands a report
// is made of.
using System.Collections;
using System.Linq;

namespace DevExpress.XtraReports.UI;

public enum BandKind { TopMargin, ReportHeader, PageHeader, GroupHeader, Detail, DetailReport, GroupFooter, ReportFooter, PageFooter, BottomMargin }

public enum GroupUnion { None, WholePage, WithFirstDetail }

/// <summary>A horizontal section of a report that holds controls.</summary>
public class Band : XRControl
{
    public Band()
    {
        Height = 100;
    }

    public virtual BandKind BandKind => BandKind.Detail;

    public bool RepeatEveryPage { get; set; }

    /// <summary>
    /// In this stub PageBreak is a plain flag; in DevExpress, PageBreak takes a value that says
    /// whether the page breaks before or after the band.
    /// </summary>
    public bool PageBreak { get; set; }
}

public class DetailBand : Band { public override BandKind BandKind => BandKind.Detail; }

public class TopMarginBand : Band { public override BandKind BandKind => BandKind.TopMargin; }

public class BottomMarginBand : Band { public override BandKind BandKind => BandKind.BottomMargin; }

public class PageHeaderBand : Band { public override BandKind BandKind => BandKind.PageHeader; }

public class PageFooterBand : Band { public override BandKind BandKind => BandKind.PageFooter; }

public class ReportHeaderBand : Band { public override BandKind BandKind => BandKind.ReportHeader; }

public class ReportFooterBand : Band { public override BandKind BandKind => BandKind.ReportFooter; }

public class GroupHeaderBand : Band
{
    public override BandKind BandKind => BandKind.GroupHeader;

    public GroupUnion GroupUnion { get; set; }

    public ArrayList GroupFields { get; } = new ArrayList();

    public int Level { get; set; }
}

public class GroupFooterBand : Band
{
    public override BandKind BandKind => BandKind.GroupFooter;

    public int Level { get; set; }
}

/// <summary>A nested report band with its own bands and data.</summary>
public class DetailReportBand : Band
{
    public DetailReportBand()
    {
        Bands = new BandCollection(this);
    }

    public override BandKind BandKind => BandKind.DetailReport;

    public BandCollection Bands { get; }

    public object DataSource { get; set; }

    public string DataMember { get; set; }

    public int Level { get; set; }
}

/// <summary>The bands of a report, kept as its child controls too.</summary>
public class BandCollection : CollectionBase
{
    private readonly XRControl owner;

    internal BandCollection(XRControl owner) { this.owner = owner; }

    public Band this[int index] => (Band)List[index];

    public Band this[BandKind kind] => GetBandByType(kind);

    public Band GetBandByType(BandKind kind) => InnerList.Cast<Band>().FirstOrDefault(b => b.BandKind == kind);

    public T GetBandByType<T>() where T : Band => InnerList.OfType<T>().FirstOrDefault();

    public int Add(Band band)
    {
        owner.Controls.Add(band);
        return List.Add(band);
    }

    public void AddRange(Band[] bands)
    {
        foreach (var b in bands) Add(b);
    }

    public void Remove(Band band)
    {
        List.Remove(band);
        owner.Controls.Remove(band);
    }

    public bool Contains(Band band) => List.Contains(band);

    public new void Clear()
    {
        foreach (Band b in InnerList) owner.Controls.Remove(b);
        InnerList.Clear();
    }
}
