using System.Collections.Generic;
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate;

/// <summary>
/// The result's side of the relations the EF6 mappings configure (artworks and designs that use
/// it, feasibilities by result and by template), and the colorant set name filled in on load
/// (not stored).
/// </summary>
public partial class Result
{
    public virtual ICollection<Artwork_Result> ArtworkResult { get; set; } = new List<Artwork_Result>();

    public virtual ICollection<Design_Result> DesignResult { get; set; } = new List<Design_Result>();

    public virtual ICollection<Feasibility> Feasibilities { get; set; } = new List<Feasibility>();

    public virtual ICollection<Feasibility> Feasibilities1 { get; set; } = new List<Feasibility>();

    public string ColorantSetName { get; private set; } = "";

    public void SetColorantSetName(string colorantSetName) => ColorantSetName = colorantSetName;
}
