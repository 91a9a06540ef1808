/*
 * Static wrappers over SupplierDO that either load all suppliers or the suppliers for one colorant
 * set into a new SupplierDS. They also save a SupplierDS, either on its own or inside a caller's
 * transaction. Each non-transactional call disposes its adapter when the method ends, and
 * obsolete-member warnings are suppressed around each adapter call.
 */
using Selratia.Biz.Datasets;
using Selratia.DataLayer;

namespace Selratia.Data.ColorantSet
{
    public static class Suppliers
    {
        public static SupplierDS GetSupplier()
        {
            using var adapter = new SupplierDO();
            var supplierDs = new SupplierDS();
#pragma warning disable CS0618 // Type or member is obsolete
            adapter.GetSupplier(supplierDs);
#pragma warning restore CS0618 // Type or member is obsolete
            return supplierDs;
        }

        /// <summary>
        /// Fills the dataset with only the suppliers the adapter returns for the given colorant set
        /// OID.
        /// </summary>
        public static SupplierDS GetSupplier(System.Guid colorantSetOid)
        {
            using var adapter = new SupplierDO();
            var supplierDs = new SupplierDS();
#pragma warning disable CS0618 // Type or member is obsolete
            adapter.GetSupplier(supplierDs, colorantSetOid);
#pragma warning restore CS0618 // Type or member is obsolete
            return supplierDs;
        }

        public static void SaveSupplier(SupplierDS supplierDs)
        {
            using var adapter = new SupplierDO();
#pragma warning disable CS0618 // Type or member is obsolete
            adapter.SaveSupplier(supplierDs);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Passes the caller's transaction by reference, so the adapter may reassign it. The commit
        /// stays with the caller.
        /// </summary>
        public static void SaveSupplier(SupplierDS supplierDs, ref Domain.Interfaces.Persistence.IClassicTransaction tran)
        {
            SupplierDO suppDo = new SupplierDO();
#pragma warning disable CS0618 // Type or member is obsolete
            suppDo.SaveSupplier(supplierDs, ref tran);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public static string VssId = "$Id$";
    }
}
