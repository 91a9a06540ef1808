/*
 * Loads and saves a brand together with its Brand_Sample rows through stored procedures. Each of
 * the three getters fills the caller's BrandDS from one procedure keyed by a brand, folder or
 * sample OID, then accepts changes. Saving goes through a public wrapper that owns the
 * transaction. The private overload registers insert, update and delete procedures for both tables
 * and hands them to DataHelper.UpdateDataset, which may open the transaction through the ref
 * argument. The wrapper then commits it or, on any exception, logs, rolls back and rethrows.
 */
using System;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Biz.Datasets;

namespace Selratia.DataLayer
{
    public class BrandDO : DataLayerBase
    {
        /// <summary>
        /// Returns the same instance that was passed in, not a new dataset.
        /// </summary>
        public BrandDS GetBrand(BrandDS brandDs, Guid brandOid)
        {
            FillDataSetParameters fillParams = FillDataSetParameters.Create(brandDs)
                .AddFillDataSetQuery(new string[] { brandDs.Brand.TableName, brandDs.Brand_Sample.TableName },
                    Query.Create("usp_Select_Brand_ByBrand_Complete")
                        .AddParameter("@Brand_OID", brandOid));

            DataHelper.FillDataset(fillParams);

            // Marks every loaded row Unchanged, so a later SaveBrand on this dataset sends only
            // edits made after loading.
            brandDs.AcceptChanges();

            return brandDs;
        }

        public BrandDS GetBrandByFolder(BrandDS brandDs, Guid folderOid)
        {
            FillDataSetParameters fillParams = FillDataSetParameters.Create(brandDs)
                .AddFillDataSetQuery(new string[] { brandDs.Brand.TableName, brandDs.Brand_Sample.TableName },
                    Query.Create("usp_Select_Brand_ByFolder_Complete")
                        .AddParameter("@Folder_OID", folderOid));

            DataHelper.FillDataset(fillParams);

            brandDs.AcceptChanges();

            return brandDs;
        }

        public BrandDS GetBrandBySample(BrandDS brandDs, Guid sampleOid)
        {
            FillDataSetParameters fillParams = FillDataSetParameters.Create(brandDs)
                .AddFillDataSetQuery(new string[] { brandDs.Brand.TableName, brandDs.Brand_Sample.TableName },
                    Query.Create("usp_Select_Brand_BySample_Complete")
                        .AddParameter("@Sample_OID", sampleOid));

            DataHelper.FillDataset(fillParams);

            brandDs.AcceptChanges();

            return brandDs;
        }

        public void SaveBrand(BrandDS brandDs)
        {
            // Starts null and may be set by the private overload through ref. If it stays null
            // there is nothing to commit or roll back, hence the ?. calls.
            IClassicTransaction tran = null;
            try
            {
                SaveBrand(brandDs, ref tran);
                tran?.Commit();
            }
            catch (Exception ex)
            {
               DataLayerBase.Log.Error(ex.Message, ex);
                tran?.Rollback();
                // A bare throw keeps the original stack trace for the caller after logging and
                // rollback.
                throw;
            }
        }

        private void SaveBrand(BrandDS brandDs, ref IClassicTransaction tran)
        {
            // Insert and update receive the column list the provider gives for each table, so both
            // procedures get the same parameters. Deletes pass only the key column.
            var pc = PersistentColumnsProvider.Instance;

            var updateParams = new System.Collections.Generic.List<IUpdateDatasetParameter>
            {
                UpdateDatasetParameter.Create(brandDs.Brand.TableName)
                    .AddInsertQuery("usp_Insert_Brand", pc.GetColumnNames("Brand"))
                    .AddUpdateQuery("usp_Update_Brand", pc.GetColumnNames("Brand"))
                    .AddDeleteQuery("usp_Delete_Brand", "Brand_OID"),

                UpdateDatasetParameter.Create(brandDs.Brand_Sample.TableName)
                    .AddInsertQuery("usp_Insert_Brand_Sample", pc.GetColumnNames("Brand_Sample"))
                    .AddUpdateQuery("usp_Update_Brand_Sample", pc.GetColumnNames("Brand_Sample"))
                    .AddDeleteQuery("usp_Delete_Brand_Sample", "Brand_Sample_OID")
            };

            DataHelper.UpdateDataset(ref tran, brandDs, updateParams.ToArray());

            // Runs only after UpdateDataset returns, so after a failure the rows keep their
            // pending state and the save can be retried.
            brandDs.AcceptChanges();
        }
    }
}
