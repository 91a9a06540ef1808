/*
 * Checks the DataSet helpers of the business datasets on the typed RoleDS and StandardClusterDS
 * sets: merging by primary key, removing duplicate keys, copying rows and the default values of
 * limit rows. Three role Guids are shared by all tests, and Roles builds a set whose rows are
 * already committed.
 */
using System;
using System.Linq;
using Selratia.Biz.Datasets;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>The rules of the business datasets' own DataSet code (merging, duplicates, copying, defaults).</summary>
    public class BizDatasetsTests
    {
        private static readonly Guid Admin = Guid.NewGuid(), Viewer = Guid.NewGuid(), Editor = Guid.NewGuid();

        private static RoleDS Roles(params (Guid oid, string name)[] roles)
        {
            var ds = new RoleDS();
            foreach (var (oid, name) in roles) ds.Role.AddRoleRow(oid, name, null);
            // AcceptChanges commits the added rows, leaving them Unchanged as if they had been
            // loaded.
            ds.AcceptChanges();
            return ds;
        }

        [Fact]
        public void FastDataSetMerger_imports_each_key_once_and_keeps_the_destinations_row()
        {
            var destination = Roles((Admin, "admin"));
            var merger = new FastDataSetMerger(destination);

            // Both merges go into one destination. A key already present keeps its existing row,
            // so "other admin" and "viewer again" are dropped, and new keys are appended in
            // arrival order.
            merger.Merge(Roles((Admin, "other admin"), (Viewer, "viewer")));
            merger.Merge(Roles((Viewer, "viewer again"), (Editor, "editor")));

            Assert.Equal(new[] { "admin", "viewer", "editor" }, destination.Role.Select(r => r.Name));
        }

        [Fact]
        public void FastMerge_adds_new_keys_and_EliminateDuplicates_keeps_the_first_row_of_a_key()
        {
            var destination = Roles((Admin, "admin"));
            // Constraints are off so the source can hold three rows with the Viewer key. FastMerge
            // carries all three across but skips the Admin key, which the destination already has.
            var source = new RoleDS { EnforceConstraints = false };
            source.Role.AddRoleRow(Admin, "other admin", null);
            source.Role.AddRoleRow(Viewer, "viewer", null);
            source.Role.AddRoleRow(Viewer, "viewer copy", null);
            source.Role.AddRoleRow(Viewer, "viewer second copy", null);

            DataSetHelper.FastMerge(destination, source);
            Assert.Equal(new[] { "admin", "viewer", "viewer copy", "viewer second copy" }, destination.Role.Select(r => r.Name));

            DataSetHelper.EliminateDuplicates(destination);
            Assert.Equal(new[] { "admin", "viewer" }, destination.Role.Select(r => r.Name));
        }

        [Fact]
        public void CopyTo_can_leave_the_destinations_key_and_writes_nulls_through()
        {
            var ds = Roles((Admin, "admin"), (Viewer, "viewer"));
            ds.Role[1].Description = "reads only";

            // With ignorePrimaryKeyCols the target keeps its own Role_OID. Every other column
            // overwrites it, and the source's null Description clears "reads only".
            DataSetHelper.CopyTo(ds.Role[0], ds.Role[1], ignorePrimaryKeyCols: true);

            Assert.Equal(Viewer, ds.Role[1].Role_OID);
            Assert.Equal("admin", ds.Role[1].Name);
            Assert.True(ds.Role[1].IsDescriptionNull());
            Assert.True(DataSetHelper.HasNullValues(ds));
        }

        [Fact]
        public void StandardCluster_limits_start_with_the_gloss_defaults_and_a_cloned_table_reads_them()
        {
            var ds = new StandardClusterDS();
            var sample = ds.Sample.AddSampleRow(Guid.NewGuid());
            var limits = ds.Sample_Limits.NewSample_LimitsRow();
            limits.Sample_Limits_OID = Guid.NewGuid();
            limits.Sample_OID = sample.Sample_OID;
            ds.Sample_Limits.AddSample_LimitsRow(limits);

            // A new limits row starts with 4 for GlossSubtractionStd and false for
            // SubtractGlossSample. A copied table also reads 4 for GlossSubtractionSample, and
            // FindBySample_Limits_OID returns the very row that was added.
            Assert.Equal(4d, limits.GlossSubtractionStd);
            Assert.False(limits.SubtractGlossSample);

            var clone = (StandardClusterDS.Sample_LimitsDataTable)ds.Sample_Limits.Copy();
            Assert.Equal(4d, clone[0].GlossSubtractionSample);
            Assert.Same(limits, ds.Sample_Limits.FindBySample_Limits_OID(limits.Sample_Limits_OID));
        }
    }
}
