using System.Data;
using System.Linq;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the brand's link rows to one sample, those of the relation that point to the given
    // sample and are not deleted.
    public partial class BrandDS {
        public partial class BrandRow {
            public Brand_SampleRow[] GetBrand_SampleRows(System.Guid sampleOid) =>
                this.GetBrand_SampleRows().Where(r => r.RowState != DataRowState.Deleted && r.Sample_OID == sampleOid).ToArray();
        }
    }
}
