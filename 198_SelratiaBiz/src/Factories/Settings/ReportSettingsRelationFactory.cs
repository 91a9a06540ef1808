/*
 * Links an entity that carries a ReportSettingsRelation to a report settings record, stored as a
 * report settings oid plus the entity's own oid and table name. The Guid overload does the
 * validation and the writing. The ReportSettings and ReportSettingsRelation overloads clear the
 * record's relation when their source is missing or empty, and otherwise pass the oid on to the
 * Guid overload.
 */
using System;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.Settings
{
    public class ReportSettingsRelationFactory : EntityFactoryBase<ReportSettingsRelation>, IReportSettingsRelationFactory
    {
        #region IReportSettingsRelationFactory members

        /// <summary>
        /// Reuses the relation already on the record, so repeated calls update one relation object
        /// instead of attaching new ones; the record needs a non-empty Oid because it becomes the
        /// relation's ForeignKeyOid.
        /// </summary>
        public void CreateOrUpdate<TEntity>(Guid reportSettingsOid, TEntity record, string tableName) where TEntity : Domain.Abstractions.Tracking.ModelBase, IHasReportSettingsRelation
        {
            if (record == null)
                throw new ArgumentNullException(nameof(record), "Record was null!");
            if (record.Oid == Guid.Empty)
                throw new ArgumentException("No recordOid given!", nameof(record.Oid));
           
            // if it was already set, reuse otherwise create new
            if (record.ReportSettingsRelation == null)
                record.ReportSettingsRelation = Create();

            if (reportSettingsOid == Guid.Empty)
                throw new ArgumentException("No reportSettingsOid given!", nameof(reportSettingsOid));
            if (record.Oid == Guid.Empty)
                throw new ArgumentException("No recordOid given!", nameof(record.Oid));
            if (string.IsNullOrWhiteSpace(tableName))
                throw new ArgumentException("No tableName given!", nameof(tableName));

            record.ReportSettingsRelation.ReportSettingsOid = reportSettingsOid;
            record.ReportSettingsRelation.ForeignKeyOid = record.Oid;
            record.ReportSettingsRelation.ForeignKeyTable = tableName;
        }

        public void CreateOrUpdate<TEntity>(ReportSettings? reportSettings, TEntity record, string tableName) where TEntity : Domain.Abstractions.Tracking.ModelBase, IHasReportSettingsRelation
        {
            // A null settings object, or one with an empty Oid, removes the link by setting the
            // record's relation to null instead of throwing.
            if (reportSettings == null || reportSettings.Oid == Guid.Empty)
            {
                record.ReportSettingsRelation = null;
                return;
            }

            CreateOrUpdate(
                reportSettingsOid: reportSettings.Oid, 
                record: record, 
                tableName: tableName);
        }

        public void CreateOrUpdate<TEntity>(ReportSettingsRelation? reportSettingsRelation, TEntity record, string tableName) 
            where TEntity : Domain.Abstractions.Tracking.ModelBase, IHasReportSettingsRelation
        {
            // The pattern binds the relation's nullable ReportSettingsOid to a plain Guid; a null
            // relation, a null oid or an oid of Guid.Empty all set the record's relation to null.
            if (reportSettingsRelation is not { ReportSettingsOid: not null and { } reportSettingsOid} || reportSettingsOid == Guid.Empty)
            {
                record.ReportSettingsRelation = null;
                return;
            }

            CreateOrUpdate(
                reportSettingsOid: reportSettingsOid,
                record: record,
                tableName: tableName);
        }

        public ReportSettingsRelation CreateReportSettingsRelation()
        {
            return Create();
        }

        #endregion IReportSettingsRelationFactory members

    }
}
