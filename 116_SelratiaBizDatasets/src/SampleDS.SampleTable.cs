using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Biz.Datasets {
    // Hand-kept: views over the sample table used by the business layer.
    public partial class SampleDS {
        /// <summary>
        /// Marks every sample of the set deleted (its dependent rows follow through the relations),
        /// so that saving the set deletes the samples.
        /// </summary>
        public void Delete() {
            foreach (var row in this.Sample.ToArray()) {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) {
                    row.Delete();
                }
            }
        }

        public partial class SolidRecipeRow {
            /// <summary>
            /// Ingredient_Type of a leftover line (IngredientType.Leftover).
            /// </summary>
            public const int TYPE_LEFTOVER = (int)IngredientType.Leftover;
        }

        public partial class SampleDataTable {
            /// <summary>
            /// The samples that are not deleted and whose life cycle status is neither archived nor
            /// historized; a sample without status is kept.
            /// </summary>
            public IReadOnlyList<SampleRow> GetWithoutArchivedAndHistorized() =>
                this.Where(row => row.RowState != DataRowState.Deleted && !(row.GetLifecycleStatusOrNull()?.IsArchivedOrDefault() ?? false))
                    .ToList();

            /// <summary>
            /// A new table (the data set's spectrum conditions schema) holding copies of the
            /// conditions of the over-white spectra only: the spectra that do not point to an
            /// over-white spectrum themselves.
            /// </summary>
            public SpectrumConditionsDataTable OverWhiteSpectrumConditions {
                get {
                    var dataSet = (SampleDS)this.DataSet;
                    var result = (SpectrumConditionsDataTable)dataSet.SpectrumConditions.Clone();
                    var conditionOids = new HashSet<System.Guid>(
                        dataSet.Spectrum.Where(spectrum => spectrum.RowState != DataRowState.Deleted && spectrum.IsOverwhiteSpectrum_OidNull())
                            .Select(spectrum => spectrum.SpectrumConditions_OID));
                    foreach (var condition in dataSet.SpectrumConditions) {
                        if (condition.RowState != DataRowState.Deleted && conditionOids.Contains(condition.SpectrumConditions_OID)) {
                            result.ImportRow(condition);
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Adds (once) the columns DeltaL, Deltaa, Deltab and DeltaE and fills them for every
            /// sample with L, a and b against the reference colour; DeltaE is the CIELab distance.
            /// A sample without L, a or b gets null.
            /// </summary>
            public void AddDeltaColumns(SampleSearchDS.ReferenceColorRow referenceColor) {
                foreach (var name in new[] { "DeltaL", "Deltaa", "Deltab", "DeltaE" }) {
                    if (!this.Columns.Contains(name)) {
                        this.Columns.Add(name, typeof(double));
                    }
                }
                foreach (var row in this) {
                    if (row.RowState == DataRowState.Deleted) {
                        continue;
                    }
                    if (row.IsLNull() || row.IsaNull() || row.IsbNull()) {
                        row["DeltaL"] = row["Deltaa"] = row["Deltab"] = row["DeltaE"] = System.DBNull.Value;
                        continue;
                    }
                    var deltaL = row.L - referenceColor.L;
                    var deltaA = row.a - referenceColor.a;
                    var deltaB = row.b - referenceColor.b;
                    row["DeltaL"] = deltaL;
                    row["Deltaa"] = deltaA;
                    row["Deltab"] = deltaB;
                    row["DeltaE"] = System.Math.Sqrt(deltaL * deltaL + deltaA * deltaA + deltaB * deltaB);
                }
            }

            /// <summary>
            /// Adds (once) the column DeltaContrast and fills it for every sample with its contrast
            /// minus the reference colour's contrast. A sample without contrast, or a reference
            /// without one, gets null.
            /// </summary>
            public void AddDeltaContrastColumn(SampleSearchDS.ReferenceColorRow referenceColor) {
                if (!this.Columns.Contains("DeltaContrast")) {
                    this.Columns.Add("DeltaContrast", typeof(double));
                }
                foreach (var row in this) {
                    if (row.RowState == DataRowState.Deleted) {
                        continue;
                    }
                    if (row.IsContrastNull() || referenceColor.IsContrastNull()) {
                        row["DeltaContrast"] = System.DBNull.Value;
                        continue;
                    }
                    row["DeltaContrast"] = row.Contrast - referenceColor.Contrast;
                }
            }
        }
    }
}
