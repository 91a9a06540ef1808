/*
 * Moves expert system data (groups, options, keys and the three tables that link them) between SQL
 * Server stored procedures and typed datasets through DataHelper. Each read method builds one
 * FillDataSetParameters chain that pairs table names with a stored procedure, scoped by a colorant
 * set identifier when one is passed, and hands it to DataHelper.FillDataset in a single call.
 * Saving maps six tables to their insert, update and delete procedures and column lists, then
 * calls DataHelper.UpdateDataset with a transaction passed by reference. The one-argument save
 * starts with no transaction and commits or rolls back whatever transaction the inner call leaves
 * in it.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer
{
    /// <summary>
    /// Declares no fields, so each method works only on the dataset and identifier it is given.
    /// </summary>
    public class ExpertSystemDO : DataLayerBase
    {
        #region Methods

        /// <summary>
        /// One procedure fills three tables, with the table names given in the order its result
        /// sets are mapped. There is no try/catch, so fill errors reach the caller unlogged.
        /// </summary>
        public void GetExpertSystem(ExpertSystemDS expertSystemDs, Guid colorantSetOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(expertSystemDs)
                .AddFillDataSetQuery(
                    new[] { expertSystemDs.ExpertGroup.TableName, expertSystemDs.ExpertOption.TableName, expertSystemDs.ExpertKey.TableName },
                    Query.Create("usp_Select_ExpertSystem_ByColorantSet").AddParameter("@colorantSet_OID", colorantSetOid)));
        }

        /// <summary>
        /// This differs from the filtered GetExpertSystemAdmin only in the ExpertKey query:
        /// usp_Select_ExpertKey takes no parameter, so the export holds every key while groups,
        /// options and links are limited to the colorant set.
        /// </summary>
        public void GetExpertSystemAdminForExport(ExpertSystemAdminDS expertSystemAdminDs, Guid colorantSetOid)
        {
            // Any load failure is logged at Fatal level and rethrown, so the caller does not
            // go on with a partly filled dataset unaware of the failure.
            try
            {                
                // Each table gets its own query, and all six go to FillDataset in one call.
                DataHelper.FillDataset(FillDataSetParameters.Create(expertSystemAdminDs)
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertGroup.TableName },
                        Query.Create("usp_Select_ExpertGroup_ByColorantSet_ForAdmin").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertOption.TableName },
                        Query.Create("usp_Select_ExpertOption_ByColorantSet_ForAdmin").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertKey.TableName },
                        Query.Create("usp_Select_ExpertKey"))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertGroup_ExpertOption.TableName },
                        Query.Create("usp_Select_ExpertGroup_ExpertOption_ByColorantSet").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertOption_ExpertKey.TableName },
                        Query.Create("usp_Select_ExpertOption_ExpertKey_ByColorantSet").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ColorantSet_ExpertGroup.TableName },
                        Query.Create("usp_Select_ColorantSet_ExpertGroup_ByColorantSet").AddParameter("@colorantSet_OID", colorantSetOid)));
            }
            catch (Exception ex)
            {
                // The full exception is passed along with its message, so the log keeps the stack
                // trace.
                Log.Fatal(ex.Message, ex);
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Unlike the export load, ExpertKey here is also filtered by the colorant set, so only
        /// keys tied to that set are loaded.
        /// </summary>
        public void GetExpertSystemAdmin(ExpertSystemAdminDS expertSystemAdminDs, Guid colorantSetOid)
        {
            // Same behaviour as the export load: errors are logged, then rethrown.
            try
            {
                DataHelper.FillDataset(FillDataSetParameters.Create(expertSystemAdminDs)
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertGroup.TableName },
                        Query.Create("usp_Select_ExpertGroup_ByColorantSet_ForAdmin").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertOption.TableName },
                        Query.Create("usp_Select_ExpertOption_ByColorantSet_ForAdmin").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertKey.TableName },
                        Query.Create("usp_Select_ExpertKey_ByColorantSet_ForAdmin").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertGroup_ExpertOption.TableName },
                        Query.Create("usp_Select_ExpertGroup_ExpertOption_ByColorantSet").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ExpertOption_ExpertKey.TableName },
                        Query.Create("usp_Select_ExpertOption_ExpertKey_ByColorantSet").AddParameter("@colorantSet_OID", colorantSetOid))
                    .AddFillDataSetQuery(
                        new[] { expertSystemAdminDs.ColorantSet_ExpertGroup.TableName },
                        Query.Create("usp_Select_ColorantSet_ExpertGroup_ByColorantSet").AddParameter("@colorantSet_OID", colorantSetOid)));
            }
            catch (Exception ex)
            {
                Log.Fatal(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Loads every colorant set's groups, options, keys and links, with no filter. Unlike the
        /// filtered overloads, this one has no try/catch, so fill errors reach the caller unlogged.
        /// </summary>
        public void GetExpertSystemAdmin(ExpertSystemAdminDS expertSystemAdminDs)
        {
            // Each procedure is called without parameters, so every table holds the rows for all
            // colorant sets at once.
            DataHelper.FillDataset(FillDataSetParameters.Create(expertSystemAdminDs)
                .AddFillDataSetQuery(
                    new[] { expertSystemAdminDs.ExpertGroup.TableName },
                    Query.Create("usp_Select_ExpertGroup"))
                .AddFillDataSetQuery(
                    new[] { expertSystemAdminDs.ExpertOption.TableName },
                    Query.Create("usp_Select_ExpertOption"))
                .AddFillDataSetQuery(
                    new[] { expertSystemAdminDs.ExpertKey.TableName },
                    Query.Create("usp_Select_ExpertKey"))
                .AddFillDataSetQuery(
                    new[] { expertSystemAdminDs.ExpertGroup_ExpertOption.TableName },
                    Query.Create("usp_Select_ExpertGroup_ExpertOption"))
                .AddFillDataSetQuery(
                    new[] { expertSystemAdminDs.ExpertOption_ExpertKey.TableName },
                    Query.Create("usp_Select_ExpertOption_ExpertKey"))
                .AddFillDataSetQuery(
                    new[] { expertSystemAdminDs.ColorantSet_ExpertGroup.TableName },
                    Query.Create("usp_Select_ColorantSet_ExpertGroup")));
        }

        /// <summary>
        /// Owns the transaction for a standalone save. Callers that must combine this save with
        /// other writes use the ref overload and manage the transaction themselves.
        /// </summary>
        public void SaveExpertSystemAdmin(ExpertSystemAdminDS expertSystemAdminDs)
        {
            // It starts as null so that the inner call's UpdateDataset can supply one. The
            // null-conditional calls below cover the case where no transaction was ever assigned.
            IClassicTransaction tran = null;

            try
            {
                SaveExpertSystemAdmin(expertSystemAdminDs, ref tran);

                // The inner call has already run AcceptChanges by this point, so the dataset's row
                // states are reset before the commit happens.
                tran?.Commit();
            }
            catch (Exception ex)
            {
                // Save failures are logged at Error level, while the filtered loads log at Fatal.
                Log.Error(ex.Message, ex);

                // The rollback runs only if a transaction exists, and the exception is then
                // rethrown to the caller.
                tran?.Rollback();

                throw;
            }
        }

        /// <summary>
        /// Neither commits nor rolls back. Whoever holds tran after the call decides the outcome,
        /// including a transaction UpdateDataset may have assigned when tran came in as null.
        /// </summary>
        public void SaveExpertSystemAdmin(ExpertSystemAdminDS expertSystemAdminDs, ref IClassicTransaction tran)
        {
            // The three main tables are listed first. They are followed by the three link tables,
            // whose columns carry the main tables' identifiers.
            var updateDatasetParameters = new List<IUpdateDatasetParameter>();

            // Insert and update send the same columns, with the row identifier first. Delete sends
            // only the identifier: an added ExpertGroup row goes to usp_Insert_ExpertGroup with
            // ExpertGroup_OID, Info and Name, while a deleted one sends ExpertGroup_OID alone.
            updateDatasetParameters.Add(UpdateDatasetParameter.Create(expertSystemAdminDs.ExpertGroup.TableName)
                 .AddInsertQuery("usp_Insert_ExpertGroup", "ExpertGroup_OID", "Info", "Name")
                 .AddUpdateQuery("usp_Update_ExpertGroup", "ExpertGroup_OID", "Info", "Name")
                 .AddDeleteQuery("usp_Delete_ExpertGroup", "ExpertGroup_OID"));

            updateDatasetParameters.Add(UpdateDatasetParameter.Create(expertSystemAdminDs.ExpertOption.TableName)
                .AddInsertQuery("usp_Insert_ExpertOption", "ExpertOption_OID", "Info", "Name")
                .AddUpdateQuery("usp_Update_ExpertOption", "ExpertOption_OID", "Info", "Name")
                .AddDeleteQuery("usp_Delete_ExpertOption", "ExpertOption_OID"));

            // ExpertKey has a column with the same name as its table, alongside LimitKind,
            // DefaultValue and Memo.
            updateDatasetParameters.Add(UpdateDatasetParameter.Create(expertSystemAdminDs.ExpertKey.TableName)
                .AddInsertQuery("usp_Insert_ExpertKey", "ExpertKey_OID", "ExpertKey", "LimitKind", "DefaultValue", "Memo")
                .AddUpdateQuery("usp_Update_ExpertKey", "ExpertKey_OID", "ExpertKey", "LimitKind", "DefaultValue", "Memo")
                .AddDeleteQuery("usp_Delete_ExpertKey", "ExpertKey_OID"));

            // The link tables follow the same pattern. An update can change both referenced
            // identifiers of an existing link row.
            updateDatasetParameters.Add(UpdateDatasetParameter.Create(expertSystemAdminDs.ExpertGroup_ExpertOption.TableName)
                .AddInsertQuery("usp_Insert_ExpertGroup_ExpertOption", "ExpertGroup_ExpertOption_OID", "ExpertGroup_OID", "ExpertOption_OID")
                .AddUpdateQuery("usp_Update_ExpertGroup_ExpertOption", "ExpertGroup_ExpertOption_OID", "ExpertGroup_OID", "ExpertOption_OID")
                .AddDeleteQuery("usp_Delete_ExpertGroup_ExpertOption", "ExpertGroup_ExpertOption_OID"));

            updateDatasetParameters.Add(UpdateDatasetParameter.Create(expertSystemAdminDs.ExpertOption_ExpertKey.TableName)
                .AddInsertQuery("usp_Insert_ExpertOption_ExpertKey", "ExpertOption_ExpertKey_OID", "ExpertOption_OID", "ExpertKey_OID")
                .AddUpdateQuery("usp_Update_ExpertOption_ExpertKey", "ExpertOption_ExpertKey_OID", "ExpertOption_OID", "ExpertKey_OID")
                .AddDeleteQuery("usp_Delete_ExpertOption_ExpertKey", "ExpertOption_ExpertKey_OID"));

            updateDatasetParameters.Add(UpdateDatasetParameter.Create(expertSystemAdminDs.ColorantSet_ExpertGroup.TableName)
                .AddInsertQuery("usp_Insert_ColorantSet_ExpertGroup", "ColorantSet_ExpertGroup_OID", "ColorantSet_OID", "ExpertGroup_OID")
                .AddUpdateQuery("usp_Update_ColorantSet_ExpertGroup", "ColorantSet_ExpertGroup_OID", "ColorantSet_OID", "ExpertGroup_OID")
                .AddDeleteQuery("usp_Delete_ColorantSet_ExpertGroup", "ColorantSet_ExpertGroup_OID"));

            // tran goes by ref, so a transaction this call assigns is visible to the caller for
            // the commit or rollback.
            DataHelper.UpdateDataset(ref tran, expertSystemAdminDs, updateDatasetParameters.ToArray());

            // This runs only if UpdateDataset returns without throwing. It marks every row
            // Unchanged and drops deleted rows, so saving the same dataset again does not resend
            // the same inserts, updates or deletes.
            expertSystemAdminDs.AcceptChanges();
        }

        #endregion
    }
}
