/*
 * Extends a brand item response with a settable list of standards, taking base fields through the
 * copy constructor.
 */
namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandItemWithStandardsResponseDpo : BrandItemResponseDpo
{
    public List<StandardDpo> Standards { get; set; }
    
    public BrandItemWithStandardsResponseDpo(BrandItemResponseDpo baseDpo, List<StandardDpo> standards) : base(baseDpo)
    {
        Standards = standards;
    }
}
