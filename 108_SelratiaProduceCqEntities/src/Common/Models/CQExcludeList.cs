namespace Selratia.Produce.Cq.Entities.Common.Models;

/// <summary>
/// An exclude list of ingredient combinations, named by its OID.
/// </summary>
public class CQExcludeList
{
    public Guid ExcludeListOid { get; set; }
}
