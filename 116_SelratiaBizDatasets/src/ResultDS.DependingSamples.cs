namespace Selratia.Biz.Datasets {
    // Hand-kept: the "DependingSamples" column that copy and paste add to the result table at run
    // time; it holds the XML of the samples a result depends on.
    public partial class ResultDS {
        public partial class ResultRow {
            public string DependingSamples {
                get => (string)this["DependingSamples"];
                set => this["DependingSamples"] = value;
            }
        }
    }
}
