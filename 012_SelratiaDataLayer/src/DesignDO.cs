/*
 * Loads and saves a DesignDS through the inherited DataHelper. Each Get method fills the caller's
 * dataset from one stored procedure keyed by design, brand, job folder or name, and returns that
 * same instance. The complete loads fill eight design and artwork tables, while the by-name load
 * fills only Design. SaveDesigns first prepares the dataset's changes, then maps every table to
 * its insert, update and delete procedures. It runs them in a transaction handed back through a
 * ref parameter, then commits, or on failure logs, rolls back and rethrows.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Biz.Datasets;

namespace Selratia.DataLayer
{
	public class DesignDO : DataLayerBase
	{
		public DesignDS GetDesign(DesignDS designDs, Guid designOid)
		{
			// The same eight tables as the brand and job loads, filled from one procedure call.
			DataHelper.FillDataset(
				FillDataSetParameters.Create(designDs)
					.AddFillDataSetQuery([
							designDs.Design.TableName,
							designDs.Artwork.TableName,
							designDs.Design_Sample.TableName,
							designDs.Design_Result.TableName,
							designDs.Design_Job.TableName,
							designDs.Artwork_Sample.TableName,
							designDs.Artwork_Result.TableName,
							designDs.Measurement_Point.TableName
						],
						Query.Create("usp_Select_Design_ByDesign_Complete")
							.AddParameter("@Design_OID", designOid))
			);
			return designDs;
		}

		public DesignDS GetDesignsByBrand(DesignDS designDs, Guid brandOid)
		{
			DataHelper.FillDataset(
				FillDataSetParameters.Create(designDs)
					.AddFillDataSetQuery([
							designDs.Design.TableName,
							designDs.Artwork.TableName,
							designDs.Design_Sample.TableName,
							designDs.Design_Result.TableName,
							designDs.Design_Job.TableName,
							designDs.Artwork_Sample.TableName,
							designDs.Artwork_Result.TableName,
							designDs.Measurement_Point.TableName
						],
						Query.Create("usp_Select_Design_ByBrand_Complete")
							.AddParameter("@Brand_OID", brandOid))
			);
			return designDs;
		}

		public DesignDS GetDesignsByName(DesignDS designDs, string name)
		{
			// Only the Design table is filled, and the name is passed unchanged, without
			// PrepareParameterValues wildcards or escaping.
			DataHelper.FillDataset(
				FillDataSetParameters.Create(designDs)
					.AddFillDataSetQuery([designDs.Design.TableName],
						Query.Create("usp_Select_Design_ByName")
							.AddParameter("@Name", name))
			);
			return designDs;
		}

		public DesignDS GetDesignsByJob(DesignDS designDs, Guid folderOid)
		{
			// The folder OID is bound to @Folder_OID of the job procedure.
			DataHelper.FillDataset(
				FillDataSetParameters.Create(designDs)
					.AddFillDataSetQuery([
							designDs.Design.TableName,
							designDs.Artwork.TableName,
							designDs.Design_Sample.TableName,
							designDs.Design_Result.TableName,
							designDs.Design_Job.TableName,
							designDs.Artwork_Sample.TableName,
							designDs.Artwork_Result.TableName,
							designDs.Measurement_Point.TableName
						]
						, Query.Create("usp_Select_Design_ByJob_Complete")
							.AddParameter("@Folder_OID", folderOid))
			);
			return designDs;
		}

		public void SaveDesigns(DesignDS designDs)
		{
			// Stays null when there is nothing to save, which is why Commit and Rollback use ?.
			IClassicTransaction tran = null;

			try
			{
				SaveDesigns(designDs, ref tran);

				tran?.Commit();
			}
			catch (Exception e)
			{
				Log.Error(e.Message, e);
				tran?.Rollback();
				// A bare throw keeps the original stack trace after the rollback.
				throw;
			}
		}

		private void SaveDesigns(DesignDS designDs, ref IClassicTransaction tran)
		{
			// This runs before HasChanges, so only the changes it leaves in place decide whether
			// anything is written.
			UpdatePreparation.UnchangeChanges(designDs, true);

			if (designDs.HasChanges())
			{
				// Insert and update procedures get the same persistent column list per table,
				// while delete gets only the table's OID key column.
				var persistentColumnsProvider = PersistentColumnsProvider.Instance;

				var updateDatasetParameters = new List<IUpdateDatasetParameter>();

				// Tables are added in a fixed sequence, Design first and Measurement_Point last,
				// and that array order is what UpdateDataset receives.
				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Design.TableName)
					.AddInsertQuery("usp_Insert_Design", persistentColumnsProvider.GetColumnNames("Design"))
					.AddUpdateQuery("usp_Update_Design", persistentColumnsProvider.GetColumnNames("Design"))
					.AddDeleteQuery("usp_Delete_Design", "Design_OID"));

				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Design_Sample.TableName)
					.AddInsertQuery("usp_Insert_Design_Sample", persistentColumnsProvider.GetColumnNames("Design_Sample"))
					.AddUpdateQuery("usp_Update_Design_Sample", persistentColumnsProvider.GetColumnNames("Design_Sample"))
					.AddDeleteQuery("usp_Delete_Design_Sample", "Design_Sample_OID"));

				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Design_Result.TableName)
					.AddInsertQuery("usp_Insert_Design_Result", persistentColumnsProvider.GetColumnNames("Design_Result"))
					.AddUpdateQuery("usp_Update_Design_Result", persistentColumnsProvider.GetColumnNames("Design_Result"))
					.AddDeleteQuery("usp_Delete_Design_Result", "Design_Result_OID"));

				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Design_Job.TableName)
					.AddInsertQuery("usp_Insert_Design_Job", persistentColumnsProvider.GetColumnNames("Design_Job"))
					.AddUpdateQuery("usp_Update_Design_Job", persistentColumnsProvider.GetColumnNames("Design_Job"))
					.AddDeleteQuery("usp_Delete_Design_Job", "Design_Job_OID"));

				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Artwork.TableName)
					.AddInsertQuery("usp_Insert_Artwork", persistentColumnsProvider.GetColumnNames("Artwork"))
					.AddUpdateQuery("usp_Update_Artwork", persistentColumnsProvider.GetColumnNames("Artwork"))
					.AddDeleteQuery("usp_Delete_Artwork", "Artwork_OID"));

				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Artwork_Sample.TableName)
					.AddInsertQuery("usp_Insert_Artwork_Sample", persistentColumnsProvider.GetColumnNames("Artwork_Sample"))
					.AddUpdateQuery("usp_Update_Artwork_Sample", persistentColumnsProvider.GetColumnNames("Artwork_Sample"))
					.AddDeleteQuery("usp_Delete_Artwork_Sample", "Artwork_Sample_OID"));

				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Artwork_Result.TableName)
					.AddInsertQuery("usp_Insert_Artwork_Result", persistentColumnsProvider.GetColumnNames("Artwork_Result"))
					.AddUpdateQuery("usp_Update_Artwork_Result", persistentColumnsProvider.GetColumnNames("Artwork_Result"))
					.AddDeleteQuery("usp_Delete_Artwork_Result", "Artwork_Result_OID"));

				updateDatasetParameters.Add(UpdateDatasetParameter.Create(designDs.Measurement_Point.TableName)
					.AddInsertQuery("usp_Insert_Measurement_Point", persistentColumnsProvider.GetColumnNames("Measurement_Point"))
					.AddUpdateQuery("usp_Update_Measurement_Point", persistentColumnsProvider.GetColumnNames("Measurement_Point"))
					.AddDeleteQuery("usp_Delete_Measurement_Point", "Measurement_Point_OID"));

				// The helper can create or reuse the transaction through the ref parameter, which
				// lets the public SaveDesigns commit or roll it back.
				DataHelper.UpdateDataset(ref tran, designDs, updateDatasetParameters.ToArray());

				// Marks every row unchanged once the update returns, so saving the same dataset
				// again sends nothing; this happens before the outer Commit.
				designDs.AcceptChanges();
			}
		}
	}
}
