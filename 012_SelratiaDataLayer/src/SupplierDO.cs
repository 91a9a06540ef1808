using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;

using System;
using System.Data;


namespace Selratia.DataLayer
{
    /// <summary>
    /// This class provides database integration for a Supplier object.
    /// </summary>
    public class SupplierDO : DataLayerBase
    {
        /// <summary>
        /// Gets all Supplier objects from the database.
        /// </summary>
        /// <param name="supplierDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        public void GetSupplier(SupplierDS supplierDs)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(supplierDs);
                          
            fds.AddFillDataSetQuery(new string[] { supplierDs.Supplier.TableName }, 
                                    Query.Create("usp_Select_Supplier"));

            DataHelper.FillDataset(fds);
        }


        /// <summary>
        /// Gets the Supplier objects of a colorant set from the database.
        /// </summary>
        /// <param name="supplierDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        /// <param name="colorantSetOid">
        /// The primary key of the colorant set.
        /// </param>
        public void GetSupplier(SupplierDS supplierDs, Guid colorantSetOid)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(supplierDs);

            fds.AddFillDataSetQuery(new string[] { supplierDs.Supplier.TableName },
                                    Query.Create("usp_Select_Supplier_ByColorantSet").AddParameter("@ColorantSet_OID", colorantSetOid));

            DataHelper.FillDataset(fds);
        }

        /// <summary>
        /// Saves a Supplier object.
        /// </summary>
        /// <remarks>
        /// Updates all tables and creates a transaction internally.
        /// </remarks>
        /// <param name="supplierDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        public void SaveSupplier(SupplierDS supplierDs)
        {
            IClassicTransaction tran = null;
            try
            {
                // The inner save may open the transaction and hands it back here to be committed
                // or rolled back.
                SaveSupplier(supplierDs, ref tran);
                if (tran != null)
                {
                    tran.Commit();
                    supplierDs.AcceptChanges();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                if (tran != null)
                    tran.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Saves a Supplier object.
        /// </summary>
        /// <remarks>
        /// The data is saved in all tables in the Dataset.
        /// </remarks>
        /// <param name="supplierDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        public void SaveSupplier(SupplierDS supplierDs, ref IClassicTransaction tran)
        {
        //-------------------------------------------------------------------------------------
        //	Calling the update on the data table in the Data Set.
        //	An update is executed on the manually inserted stored procedures.
        //-------------------------------------------------------------------------------------
            UpdateDatasetParameter updateParam1 = UpdateDatasetParameter.Create(supplierDs.Supplier.TableName).AddInsertQuery("usp_Insert_Supplier", new string[]{"Supplier_OID", "SupplierCode", "Name", "Alias_Supplier", "ContactEMail", "ContactName", "PartnerStatus", "HyperLink"}).AddUpdateQuery("usp_Update_Supplier",new string[]{"Supplier_OID", "SupplierCode", "Name", "Alias_Supplier", "ContactEMail", "ContactName", "PartnerStatus", "HyperLink"}).AddDeleteQuery("usp_Delete_Supplier", new string[]{"Supplier_OID"});
            
            DataHelper.UpdateDataset(ref tran, supplierDs, new IUpdateDatasetParameter[]{updateParam1});

            // When a transaction is held, the caller accepts the changes after it commits, so a
            // rollback leaves the DataSet still holding the changes.
            if (tran == null)
                supplierDs.AcceptChanges();
        }

    }
}
