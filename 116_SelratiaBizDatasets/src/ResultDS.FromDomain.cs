/*
 * Copies a domain Result into a new ResultDataTable row, property by property, then adds the row
 * to the table and returns it. The non-nullable members Oid, Sequence and CreationDate go through
 * the typed setters. Every other property is written through the column indexer and wrapped in
 * ValueOrDbNull, so an absent value is stored as DBNull, the marker the row uses for a missing
 * value.
 */
using DomainResult = Selratia.Domain.DbEntities.JobAggregate.Result;

namespace Selratia.Biz.Datasets {
    // Hand-kept: a domain result added as a row, each property in the column the EF6 mapping
    // stores it in (the colorant set name in ColorantsetName); a null property leaves its column
    // null, and so do the columns the stored procedures join in (colour values, differences,
    // colours, folder name, flags), which the result itself does not hold.
    public partial class ResultDS {
        /// <summary>
        /// Boxes any value for the column indexer: a null reference or an empty nullable becomes
        /// DBNull.Value, and anything else passes through unchanged.
        /// </summary>
        private static object ValueOrDbNull(object value) => value ?? System.DBNull.Value;

        public partial class ResultDataTable {
            public ResultRow AddResultRow(DomainResult result) {
                ResultRow row = this.NewResultRow();
                // Typed setters are used only where the domain value cannot be null.
                row.Result_OID = result.Oid;
                row.Sequence = result.Sequence;
                row[this.ResultTypeColumn] = ValueOrDbNull(result.ResultType);
                row[this.NameColumn] = ValueOrDbNull(result.Name);
                row[this.MemoColumn] = ValueOrDbNull(result.Memo);
                row[this.Folder_OIDColumn] = ValueOrDbNull(result.FolderOid);
                row[this.Industry_OIDColumn] = ValueOrDbNull(result.IndustryOid);
                row[this.SubIndustry_OIDColumn] = ValueOrDbNull(result.SubIndustryOid);
                // ColorantSetOid goes into the column named just ColorantSet.
                row[this.ColorantSetColumn] = ValueOrDbNull(result.ColorantSetOid);
                row[this.LightColumn] = ValueOrDbNull(result.LightBlob);
                row[this.Standard_Sample_OIDColumn] = ValueOrDbNull(result.StandardSampleOid);
                row[this.Target_Sample_OIDColumn] = ValueOrDbNull(result.TargetSampleOid);
                row[this.Predicted_Sample_OIDColumn] = ValueOrDbNull(result.PredictedSampleOid);
                row[this.Physical_Sample_OIDColumn] = ValueOrDbNull(result.PhysicalSampleOid);
                row[this.LifecycleStatusColumn] = ValueOrDbNull(result.LifecycleStatus);
                row[this.TemplateDataColumn] = ValueOrDbNull(result.TemplateDataBlob);
                row[this.CombinatoricsParametersColumn] = ValueOrDbNull(result.CombinatoricsParametersBlob);
                row[this.FormulationParametersColumn] = ValueOrDbNull(result.FormulationParametersBlob);
                row[this.CalculationParametersColumn] = ValueOrDbNull(result.CalculationParametersBlob);
                row[this.ExpertSystemParametersColumn] = ValueOrDbNull(result.ExpertSystemParametersBlob);
                row[this.ReportSettingsColumn] = ValueOrDbNull(result.ReportSettingsBlob);
                row.CreationDate = result.CreationDate;
                row[this.ModificationDateColumn] = ValueOrDbNull(result.ModificationDate);
                row[this.ColibriUserColumn] = ValueOrDbNull(result.ColibriUser);
                row[this.ColorPreviewColumn] = ValueOrDbNull(result.ColorPreview);
                row[this.ResultCodeColumn] = ValueOrDbNull(result.ResultCode);
                row[this.CategoryColumn] = ValueOrDbNull(result.Category);
                row[this.SortOrderColumn] = ValueOrDbNull(result.SortOrder);
                row[this.UsePhysSampleInCorrectionColumn] = ValueOrDbNull(result.UsePhysSampleInCorrection);
                // The cast stores a set RecipeType as its int value and keeps an unset one null.
                row[this.RecipeTypeColumn] = ValueOrDbNull((int?)result.RecipeType);
                row[this.TemplateDataOidColumn] = ValueOrDbNull(result.TemplateDataOid);
                row[this.CombinatoricsParametersOidColumn] = ValueOrDbNull(result.CombinatoricsParametersOid);
                row[this.FormulationParametersOidColumn] = ValueOrDbNull(result.FormulationParametersOid);
                row[this.CalculationParametersOidColumn] = ValueOrDbNull(result.CalculationParametersOid);
                row[this.ExpertSystemParametersOidColumn] = ValueOrDbNull(result.ExpertSystemParametersOid);
                // The domain ColorantSetName goes to ColorantsetName; the lower-case s is the
                // column's own spelling.
                row[this.ColorantsetNameColumn] = ValueOrDbNull(result.ColorantSetName);
                // The row stays detached until this Add, so any table constraint is checked here
                // and not at the assignments above.
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
