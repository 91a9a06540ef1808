namespace Selratia.Biz.Datasets {
    // Hand-kept: the AddReferenceColorRow form the sample search uses, over the first six
    // columns; the contrast columns and the compressed sample it does not name stay null.
    public partial class SampleSearchDS {
        public partial class ReferenceColorDataTable {
            public ReferenceColorRow AddReferenceColorRow(short PrimaryKey, double L, double a, double b, double DeltaEmax, bool IncludeInSearch) {
                ReferenceColorRow row = ((ReferenceColorRow)(this.NewRow()));
                row.ItemArray = new object[] { PrimaryKey, L, a, b, DeltaEmax, IncludeInSearch };
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
