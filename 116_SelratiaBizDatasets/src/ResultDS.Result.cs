/*
 * Adds rows to the result table from plain positional arguments and tidies computed colour values
 * before they reach storage. The long AddResultRow overload writes its 56 arguments straight into
 * ItemArray, so their order must match the table's column order; the optional OIDs are set only
 * afterwards. The three OverwriteNanWith methods share one helper that turns a NaN cell into
 * DBNull. Each covers one group of columns, and a caller picks which groups to clean.
 */
namespace Selratia.Biz.Datasets {
    // Hand-kept: the AddResultRow form the business layer uses, and colour values that came out as
    // NaN stored as null, group by group.
    public partial class ResultDS {
        public partial class ResultDataTable {
            /// <summary>
            /// The AddResultRow form the business layer uses: the columns up to RecipeType in
            /// order, the five parameter-blob OIDs optional and named; an OID not given stays null.
            /// </summary>
            public ResultRow AddResultRow(System.Guid Result_OID, int Sequence, int ResultType, string Name, string Memo, System.Guid Folder_OID,
                    System.Guid Industry_OID, System.Guid SubIndustry_OID, System.Guid ColorantSet, string Light, System.Guid Standard_Sample_OID, System.Guid Target_Sample_OID,
                    System.Guid Predicted_Sample_OID, System.Guid Physical_Sample_OID, int LifecycleStatus, string TemplateData, string CombinatoricsParameters, string FormulationParameters,
                    string CalculationParameters, string ExpertSystemParameters, string ReportSettings, System.DateTime CreationDate, System.DateTime ModificationDate, string ColibriUser,
                    double L, double a, double b, double C, double h, double DeltaE,
                    string ColorPreview, bool IsLocked, bool IsLastShot, bool IsNewCorrection, double DeltaCMC, double DeltaE00,
                    string TargetColor, string PhysicalSampleColor, string PredictedColor, double DeltaE94, double DeltaFMC2, string FolderName,
                    int SearchSampleType, System.Guid SearchSample_OID, double DeltaHunter, string ColorantsetName, string ResultCode, double DeltaL,
                    double Deltaa, double Deltab, double DeltaC, double DeltaH, string Category, int SortOrder,
                    bool UsePhysSampleInCorrection, int RecipeType,
                    System.Guid? templateDataOid = null, System.Guid? combinatoricsParaOid = null, System.Guid? formulationParaOid = null,
                    System.Guid? calculationParaOid = null, System.Guid? expertSystemParaOid = null) {
                // NewRow is cast to ResultRow because the typed table creates its own row type;
                // the row stays detached until Rows.Add below.
                ResultRow row = ((ResultRow)(this.NewRow()));
                // Positional: the first element fills the first column, and so on, so inserting or
                // reordering a table column means changing this list too. A value the column's
                // type cannot take fails at this assignment. Columns after RecipeType are not in
                // the array and keep their defaults.
                row.ItemArray = new object[] {
                        Result_OID, Sequence, ResultType, Name, Memo, Folder_OID, Industry_OID, SubIndustry_OID, ColorantSet, Light, Standard_Sample_OID, Target_Sample_OID, Predicted_Sample_OID, Physical_Sample_OID, LifecycleStatus, TemplateData, CombinatoricsParameters, FormulationParameters, CalculationParameters, ExpertSystemParameters, ReportSettings, CreationDate, ModificationDate, ColibriUser, L, a, b, C, h, DeltaE, ColorPreview, IsLocked, IsLastShot, IsNewCorrection, DeltaCMC, DeltaE00, TargetColor, PhysicalSampleColor, PredictedColor, DeltaE94, DeltaFMC2, FolderName, SearchSampleType, SearchSample_OID, DeltaHunter, ColorantsetName, ResultCode, DeltaL, Deltaa, Deltab, DeltaC, DeltaH, Category, SortOrder, UsePhysSampleInCorrection, RecipeType};
                // Each OID is set after ItemArray, through its typed setter, and only when given;
                // an absent OID is never written, so its column keeps its null.
                if (templateDataOid.HasValue) {
                    row.TemplateDataOid = templateDataOid.Value;
                }
                if (combinatoricsParaOid.HasValue) {
                    row.CombinatoricsParametersOid = combinatoricsParaOid.Value;
                }
                if (formulationParaOid.HasValue) {
                    row.FormulationParametersOid = formulationParaOid.Value;
                }
                if (calculationParaOid.HasValue) {
                    row.CalculationParametersOid = calculationParaOid.Value;
                }
                if (expertSystemParaOid.HasValue) {
                    row.ExpertSystemParametersOid = expertSystemParaOid.Value;
                }
                // The row enters the table only after all values and OIDs are set.
                this.Rows.Add(row);
                return row;
            }
        }

        public partial class ResultRow {
            /// <summary>
            /// Gives null instead of the typed getter's exception when no result code is stored.
            /// </summary>
            public string GetResultCodeOrDefault() => this.IsResultCodeNull() ? null : this.ResultCode;

            /// <summary>
            /// L, a, b, C and h that are NaN become null.
            /// </summary>
            public void OverwriteNanWithNullForLabCh() {
                // Example: L = 52.1 and a = NaN leave L at 52.1 and turn a into DBNull; cells that
                // are already DBNull are skipped.
                this.SetNullIfNaN(this.tableResult.LColumn);
                this.SetNullIfNaN(this.tableResult.aColumn);
                this.SetNullIfNaN(this.tableResult.bColumn);
                this.SetNullIfNaN(this.tableResult.CColumn);
                this.SetNullIfNaN(this.tableResult.hColumn);
            }

            /// <summary>
            /// DeltaL, Deltaa, Deltab, DeltaC and DeltaH that are NaN become null.
            /// </summary>
            public void OverwriteNanWithNullForDeltaLabCh() {
                // Kept apart from OverwriteNanWithNullForLabCh, so a caller can clean the deltas
                // without touching the absolute values, or the other way round.
                this.SetNullIfNaN(this.tableResult.DeltaLColumn);
                this.SetNullIfNaN(this.tableResult.DeltaaColumn);
                this.SetNullIfNaN(this.tableResult.DeltabColumn);
                this.SetNullIfNaN(this.tableResult.DeltaCColumn);
                this.SetNullIfNaN(this.tableResult.DeltaHColumn);
            }

            /// <summary>
            /// The colour differences (DeltaE, DeltaCMC, DeltaE00, DeltaE94, DeltaFMC2, DeltaHunter)
            /// that are NaN become null.
            /// </summary>
            public void OverwriteNanWithNullForDeltaEValues() {
                this.SetNullIfNaN(this.tableResult.DeltaEColumn);
                this.SetNullIfNaN(this.tableResult.DeltaCMCColumn);
                this.SetNullIfNaN(this.tableResult.DeltaE00Column);
                this.SetNullIfNaN(this.tableResult.DeltaE94Column);
                this.SetNullIfNaN(this.tableResult.DeltaFMC2Column);
                this.SetNullIfNaN(this.tableResult.DeltaHunterColumn);
            }

            /// <summary>
            /// IsNull is tested first because casting DBNull to double would throw, and the cast
            /// assumes the column holds doubles. double.IsNaN is needed because NaN == NaN is
            /// false, so an equality test would never match.
            /// </summary>
            private void SetNullIfNaN(System.Data.DataColumn column) {
                if (!this.IsNull(column) && double.IsNaN((double)this[column])) {
                    this[column] = System.DBNull.Value;
                }
            }
        }
    }
}
