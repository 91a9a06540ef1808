/*
 * Wraps a typed report-settings dataset with loading, saving and template-assignment logic. An
 * instance is filled from the data layer by folder or by foreign key, from another dataset through
 * Merge, or from a compressed string. Each of these loading constructors ends with AcceptChanges,
 * so the loaded rows start out Unchanged. Templates are linked to folders through
 * Folder_ReportSettings rows and to other records through ReportSettingsRelation rows. The Add and
 * Remove methods change only rows in memory, and those changes reach the database when Save hands
 * the dataset to the data layer; the GetTemplateName overloads read the links back.
 */
namespace Selratia.BusinessObject
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.Serialization;
    using Selratia.Biz.Datasets;
    using Selratia.DataLayer;
    using Selratia.Domain.Constants;
    using Selratia.Framework.SequentialGuids;
    using Selratia.Services.Compressors;

    [Serializable()]
    public class ReportSettingsBO : ReportSettingsDS
    {
        public static string XML_TAG_START_REPORTSETTINGS = "<ReportSettingsDS";

        /// <summary>
        /// Creates an empty dataset that has the schema of the base typed dataset.
        /// </summary>
        public ReportSettingsBO()
            : base()
        { }

        /// <summary>
        /// Deserialization constructor that forwards the serialized state to the base dataset.
        /// </summary>
        [Obsolete("Obsolete")]
        public ReportSettingsBO(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Loads the folder's settings into a temporary dataset and disposes the data object before
        /// merging. AcceptChanges makes the merged rows Unchanged, so a later Save sees only edits
        /// made after loading.
        /// </summary>
        public ReportSettingsBO(Guid folderOID)
        {
            ReportSettingsDS reportSettingsDs = new ReportSettingsDS();
            ReportSettingsDO reportSettingsDo = new ReportSettingsDO();
            reportSettingsDo.GetReportSettingsByFolder(reportSettingsDs, folderOID);
            reportSettingsDo.Dispose();

            Merge(reportSettingsDs);
            AcceptChanges();
        }

        /// <summary>
        /// Merge does not modify the source dataset. AcceptChanges marks the merged rows Unchanged
        /// here, even if they were Added or Modified in the source.
        /// </summary>
        public ReportSettingsBO(ReportSettingsDS reportSettingsDs)
        {
            this.Merge(reportSettingsDs);
            AcceptChanges();
        }

        /// <summary>
        /// Fills this instance from a string such as GetCompressedData returns, passing InferSchema
        /// as the read mode.
        /// </summary>
        public ReportSettingsBO(string compressedData)
        {
            StreamCompressor.DeCompress(this, XmlReadMode.InferSchema, compressedData);
            AcceptChanges();
        }

        /// <summary>
        /// Passes the whole dataset, including its Added, Modified and Deleted rows, to the data
        /// layer. AcceptChanges then clears those states and drops rows marked Deleted, so a second
        /// call sees only changes made after the first.
        /// </summary>
        public void Save()
        {
            ReportSettingsDO reportSettingsDo = new ReportSettingsDO();
            reportSettingsDo.SaveReportSettings(this);
            reportSettingsDo.Dispose();

            AcceptChanges();
        }

        /// <summary>
        /// Marks Deleted every relation link with this foreign key, for every report type and every
        /// foreign key table. The settings rows themselves stay, and nothing is written until Save.
        /// </summary>
        public void RemoveReportTemplates(Guid foreignKeyOid)
        {
            foreach (ReportSettingsRow reportSettings in ReportSettings)
            {
                foreach (ReportSettingsRelationRow foreignRelation in reportSettings.GetReportSettingsRelationRows())
                {
                    if (foreignRelation.Foreign_Key_OID == foreignKeyOid)
                        foreignRelation.Delete();
                }
            }
        }

        /// <summary>
        /// Folder counterpart of RemoveReportTemplates: every link to the given folder is deleted,
        /// whatever its report type.
        /// </summary>
        public void RemoveReportTemplatesFromJob(Guid jobOID)
        {
            foreach (ReportSettingsRow reportSettings in ReportSettings)
            {
                foreach (ReportSettingsDS.Folder_ReportSettingsRow folderRelation in reportSettings.GetFolder_ReportSettingsRows())
                {
                    if (folderRelation.Folder_OID == jobOID)
                        folderRelation.Delete();
                }
            }
        }

        /// <summary>
        /// Replaces only a link of the same report type; links of other types stay.
        /// </summary>
        public void AddReportTemplate(Guid folderOID, ReportSettingsRow reportSettingsRow)
        {
            AddReportTemplate(folderOID, reportSettingsRow, false);
        }

        /// <summary>
        /// After this call, the folder has exactly one link among this dataset's templates of the
        /// row's report type, or exactly one link overall if removeAllTemplates is true. For
        /// example, if folder F links template A of type 2 and row B of type 2 is passed, the F to
        /// A link is deleted and a new F to B link is added.
        /// </summary>
        public void AddReportTemplate(Guid folderOID, ReportSettingsRow reportSettingsRow, bool removeAllTemplates)
        {
            foreach (ReportSettingsRow reportSettings in ReportSettings)
            {
                if (removeAllTemplates || reportSettings.ReportType == reportSettingsRow.ReportType)
                {
                    foreach (ReportSettingsDS.Folder_ReportSettingsRow folderRelation in reportSettings.GetFolder_ReportSettingsRows())
                    {
                        if (folderRelation.Folder_OID == folderOID)
                            folderRelation.Delete();
                    }
                }
            }

            // ImportRow copies the row, keeping its values and row state, and it is skipped when
            // the OID is already present so the key is not duplicated.
            if (ReportSettings.FindByReportSettings_OID(reportSettingsRow.ReportSettings_OID) == null)
            {
                ReportSettings.ImportRow(reportSettingsRow);
            }

            // The link must point at the row owned by this table, not at the passed row, so the
            // row is looked up again after the import.
            ReportSettingsRow importedReportSettingsRow = ReportSettings.FindByReportSettings_OID(reportSettingsRow.ReportSettings_OID);
            Folder_ReportSettings.AddFolder_ReportSettingsRow(SequentialGuidCreator.NewGuid(), folderOID, importedReportSettingsRow);
        }

        /// <summary>
        /// A null row does nothing. Existing links with this foreign key OID to templates of the
        /// same type are deleted whatever their foreign key table is, and then the row is imported
        /// if it is absent and linked with the given table name.
        /// </summary>
        public void AddReportTemplate(Guid foreignKeyOid, ReportSettingsRow reportSettingsRow, string foreignKeyTable)
        {
            if (reportSettingsRow != null)
            {
                foreach (ReportSettingsRow reportSettings in ReportSettings)
                {
                    if (reportSettings.ReportType == reportSettingsRow.ReportType)
                    {
                        foreach (ReportSettingsRelationRow foreignRelation in reportSettings.GetReportSettingsRelationRows())
                        {
                            if (foreignRelation.Foreign_Key_OID == foreignKeyOid)
                                foreignRelation.Delete();
                        }
                    }
                }

                if (ReportSettings.FindByReportSettings_OID(reportSettingsRow.ReportSettings_OID) == null)
                {
                    ReportSettings.ImportRow(reportSettingsRow);
                }

                ReportSettingsRow importedReportSettingsRow = ReportSettings.FindByReportSettings_OID(reportSettingsRow.ReportSettings_OID);
                ReportSettingsRelation.AddReportSettingsRelationRow(SequentialGuidCreator.NewGuid(), importedReportSettingsRow, foreignKeyOid, foreignKeyTable);
            }
        }

        /// <summary>
        /// Returns the name from the first live link in table order whose template has the given
        /// type, or an empty string when no link matches.
        /// </summary>
        public string GetTemplateName(Guid folderOID, ReportTypeEnum reportType)
        {
            foreach (ReportSettingsDS.Folder_ReportSettingsRow folderRelation in Folder_ReportSettings)
            {
                // The RowState test must come first: reading column values of a Deleted row
                // throws, and && stops before those reads.
                if (folderRelation.RowState != DataRowState.Deleted && folderRelation.Folder_OID == folderOID && (ReportSettings.FindByReportSettings_OID(folderRelation.ReportSettings_OID).ReportType == (int)reportType))
                    return ReportSettings.FindByReportSettings_OID(folderRelation.ReportSettings_OID).Name;
            }
            return "";
        }

        /// <summary>
        /// Returns the templates of the folder's live links in table order. A template linked twice
        /// to the folder appears twice.
        /// </summary>
        public List<ReportSettingsRow> GetReportSettingsRows(Guid folderOID)
        {
            List<ReportSettingsRow> reportSettingsRows = new List<ReportSettingsRow>();
            foreach (ReportSettingsDS.Folder_ReportSettingsRow folderRelation in Folder_ReportSettings)
            {
                if (folderRelation.RowState != DataRowState.Deleted && folderRelation.Folder_OID == folderOID)
                {
                    ReportSettingsRow reportSettingsRow = ReportSettings.FindByReportSettings_OID(folderRelation.ReportSettings_OID);
                    reportSettingsRows.Add(reportSettingsRow);
                }
            }
            return reportSettingsRows;
        }

        /// <summary>
        /// The order of reportTypes sets the priority. For types X and Y, a template of type X wins
        /// even if the Y link comes first in the table. An empty list or no match gives an empty
        /// string.
        /// </summary>
        public string GetTemplateName(Guid folderOID, List<ReportTypeEnum> reportTypes)
        {
            List<ReportSettingsRow> reportSettingsRows = GetReportSettingsRows(folderOID);

            foreach (ReportTypeEnum reportType in reportTypes)
            {
                foreach (ReportSettingsRow reportSettingsRow in reportSettingsRows)
                {
                    if (reportSettingsRow.ReportType == (int)reportType)
                        return reportSettingsRow.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// Here the order of the relation table decides first. For each matching link the listed
        /// types are tried in order, so the first link whose template has any listed type wins. The
        /// foreign key table name must match as well.
        /// </summary>
        public string GetTemplateName(Guid foreignKeyOid, List<ReportTypeEnum> reportTypes, string foreignKeyTable)
        {
            foreach (ReportSettingsRelationRow foreignRelation in ReportSettingsRelation)
            {
                if (foreignRelation.RowState != DataRowState.Deleted && foreignRelation.Foreign_Key_OID == foreignKeyOid && foreignRelation.Foreign_Key_Table == foreignKeyTable)
                {
                    foreach (ReportTypeEnum reportType in reportTypes)
                    {
                        if (ReportSettings.FindByReportSettings_OID(foreignRelation.ReportSettings_OID).ReportType == (int)reportType)
                            return ReportSettings.FindByReportSettings_OID(foreignRelation.ReportSettings_OID).Name;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Single-type form of the lookup by foreign key and table; returns the first match in
        /// table order or an empty string.
        /// </summary>
        public string GetTemplateName(Guid foreignKeyOid, ReportTypeEnum reportType, string foreignKeyTable)
        {
            foreach (ReportSettingsRelationRow foreignRelation in ReportSettingsRelation)
            {
                if (foreignRelation.RowState != DataRowState.Deleted && foreignRelation.Foreign_Key_OID == foreignKeyOid && foreignRelation.Foreign_Key_Table == foreignKeyTable && (ReportSettings.FindByReportSettings_OID(foreignRelation.ReportSettings_OID).ReportType == (int)reportType))
                    return ReportSettings.FindByReportSettings_OID(foreignRelation.ReportSettings_OID).Name;
            }
            return "";
        }

        /// <summary>
        /// Works on a separate dataset loaded by settings OID rather than on an instance, and saves
        /// at once.
        /// </summary>
        public static void DeleteReportSettings(Guid folderOID, Guid reportSettingsOID)
        {
            ReportSettingsDO reportSettingsDO = new ReportSettingsDO();
            ReportSettingsDS reportSettingsDS = new ReportSettingsDS();
            reportSettingsDO.GetReportSettingsByReportSettings(reportSettingsDS, reportSettingsOID);

            // This deletes the link of the given folder loaded for the given settings row. Nothing is removed
            // from the database until SaveReportSettings runs.
            foreach (ReportSettingsDS.Folder_ReportSettingsRow folderReportSettingsRow in reportSettingsDS.Folder_ReportSettings)
            {
                // Only links to this folder are deleted; links from other folders to the same
                // settings stay.
                if (folderReportSettingsRow.Folder_OID == folderOID)
                    folderReportSettingsRow.Delete();
            }
            reportSettingsDO.SaveReportSettings(reportSettingsDS);
            reportSettingsDO.Dispose();
        }

        public void Set(System.IO.StringReader stream)
        {
            // Clear empties every table first, so old rows do not remain next to the rows read
            // from the XML.
            this.Clear();

            // InferSchema extends the schema with any table or column found in the XML that the
            // schema lacks.
            ReadXml(stream, XmlReadMode.InferSchema);
            AcceptChanges();
        }

        /// <summary>
        /// Compresses this instance's current rows through the static overload.
        /// </summary>
        public string GetCompressedData()
        {
            return GetCompressedData(this);
        }

        public static string GetCompressedData(ReportSettingsDS reportSettingsDs)
        {
            return StreamCompressor.Compress(reportSettingsDs);
        }

        /// <summary>
        /// Only the OID is passed to the data layer, not a table name. The result goes through the
        /// merging constructor, so all its rows start Unchanged.
        /// </summary>
        public static ReportSettingsBO GetReportSettingsByForeignKey(Guid foreignKeyOid)
        {
            ReportSettingsDS reportSettingsDs = new ReportSettingsDS();
            ReportSettingsDO reportSettingsDo = new ReportSettingsDO();

            reportSettingsDo.GetReportSettingsByForeignKey(reportSettingsDs, foreignKeyOid);
            reportSettingsDo.Dispose();

            return new ReportSettingsBO(reportSettingsDs);
        }
    }
}
