using System.Data;
using System.Linq;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the design's link rows to one sample, result template or job (folder), those of
    // the relation that point to the given OID and are not deleted.
    public partial class DesignDS {
        public partial class DesignRow {
            public Design_SampleRow[] GetDesign_SampleRows(System.Guid sampleOid) =>
                this.GetDesign_SampleRows().Where(r => r.RowState != DataRowState.Deleted && r.Sample_OID == sampleOid).ToArray();

            public Design_ResultRow[] GetDesign_ResultRows(System.Guid resultTemplateOid) =>
                this.GetDesign_ResultRows().Where(r => r.RowState != DataRowState.Deleted && r.ResultTemplate_OID == resultTemplateOid).ToArray();

            public Design_JobRow[] GetDesign_JobRows(System.Guid folderOid) =>
                this.GetDesign_JobRows().Where(r => r.RowState != DataRowState.Deleted && r.Folder_OID == folderOid).ToArray();
        }
    }
}
