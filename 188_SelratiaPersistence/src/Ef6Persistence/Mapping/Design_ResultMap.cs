/*
 * Maps Design_Result, which ties a Design to a result identified by a template id plus a sequence
 * number, to the Design_Result table in the given schema.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    /// <summary>
    /// Entity Framework Mapping of the <see cref="Design_Result"/> class
    /// </summary>
    public class Design_ResultMap : EntityTypeConfiguration<Design_Result>
    {
        public Design_ResultMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            this.ToTable("Design_Result", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Design_Result_OID");
            this.Property(t => t.DesignOid).HasColumnName("Design_OID");
            this.Property(t => t.ResultTemplateOid).HasColumnName("ResultTemplate_OID");
            this.Property(t => t.ResultTemplateSequence).HasColumnName("ResultTemplateSequence");

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Relationships
            this.HasRequired(t => t.Design)
                .WithMany(t => t.Design_Result)
                .HasForeignKey(d => d.DesignOid);

            // The Result link uses a composite foreign key. The member order of the anonymous
            // type, template id first and then sequence, must match the order of the key on the
            // Result entity, or EF rejects the model.
            this.HasRequired(t => t.Result).WithMany(t => t.DesignResult)
                .HasForeignKey(d => new { d.ResultTemplateOid, d.ResultTemplateSequence });
        }
    }
}
