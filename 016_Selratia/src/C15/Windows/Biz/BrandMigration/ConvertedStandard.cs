/*
 * Holds only the OID of a sample found on a design or on its artworks.
 */
using Selratia.Domain.Tuples.BrandAndDesign;

namespace C15.Windows.Biz.BrandMigration
{
    public class ConvertedStandard : IConvertedStandard
    {
        public ConvertedStandard(Guid standardOid)
        {
            StandardOid = standardOid;
        }

        public Guid StandardOid { get; }
    }
}
