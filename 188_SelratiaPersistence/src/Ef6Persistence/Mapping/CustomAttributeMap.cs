using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{ 
    /// <summary>
    /// Entity Framework Mapping of the CustomAttribute class
    /// </summary>
    public class CustomAttributeMap : EntityTypeConfiguration<CustomAttribute>
    {
        /// <summary>
        /// Constructor of the mapping
        /// </summary>
        /// <param name="dbSchema">The db schema.</param>
        public CustomAttributeMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(ca => ca.Oid);

            // HasKey is declared before the table and column mappings; EF6 collects the
            // configuration and applies it when the model is built, so the order of these calls
            // does not change the model.
            this.ToTable("CustomAttribute", dbSchema);

            // Table & Column Mappings
            this.Property(ca => ca.Oid).HasColumnName("Oid").HasColumnOrder(0);
            this.Property(ca => ca.Name).HasColumnName("Name").HasMaxLength(100).HasColumnOrder(1);
            this.Property(ca => ca.Formula).HasColumnName("Formula").HasMaxLength(2000).HasColumnOrder(2);
            this.Property(ca => ca.DataType).HasColumnName("DataType").HasColumnOrder(3);
            this.Property(ca => ca.Type).HasColumnName("Type").HasColumnOrder(4);
            // Required on this side and optional on the limit side makes a one-to-one where the
            // attribute depends on the limit, so EF6 shares the primary key: the attribute's Oid
            // is the AbstractJobLimit's key.
            this.HasRequired(ca => ca.AbstractJobLimit).WithOptional(ql => ql.CustomAttribute);
        }
    }
}
