/*
 * Maps Feasibility rows to the Feasibility table in the given schema. Each row ties a breakdown
 * and a result template, both required, to an optional design and an optional result, with creator
 * and modifier stamps. Two of the links use two-column foreign keys, an OID plus a sequence
 * number.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

// ReSharper disable once CheckNamespace
namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    // ReSharper disable once PartialTypeWithSinglePart
    public class FeasibilityMap : EntityTypeConfiguration<Feasibility>
    {
        // ReSharper disable PossiblyMistakenUseOfParamsMethod
        public FeasibilityMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Creator and Modifier must be non-null and at most 250 characters, or EF validation
            // fails on save.
            Property(t => t.Creator)
                .IsRequired()
                .HasMaxLength(250);

            Property(t => t.Modifier)
                .IsRequired()
                .HasMaxLength(250);

            // Table & Column Mappings
            ToTable("Feasibility", dbSchema);

            Property(t => t.Oid).HasColumnName("Feasibility_OID");
            // The property is named StandardOid but stored in Sample_OID. It is the foreign key
            // for the required Breakdown link at the end.
            Property(t => t.StandardOid).HasColumnName("Sample_OID");
            Property(t => t.ResultTemplateOid).HasColumnName("ResultTemplate_OID");
            Property(t => t.ResultTemplateSequence).HasColumnName("ResultTemplateSequence");
            Property(t => t.DesignOid).HasColumnName("Design_OID");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.Creator).HasColumnName("Creator");
            Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            Property(t => t.Modifier).HasColumnName("Modifier");
            Property(t => t.ResultOid).HasColumnName("Result_OID");
            Property(t => t.ResultSequence).HasColumnName("ResultSequence");
            Property(t => t.Passed).HasColumnName("Passed");

            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasOptional(t => t.Design)
                .WithMany(d => d.Feasibilities)
                .HasForeignKey(d => d.DesignOid);

            // The result link uses a two-column key. The members of the anonymous type must appear
            // in the same order as the principal's composite key, so ResultOid comes first and
            // ResultSequence second.
            HasOptional(t => t.Result)
                .WithMany(d => d.Feasibilities)
                .HasForeignKey(d => new { d.ResultOid, d.ResultSequence });

            // HasRequired makes ResultTemplateOid and ResultTemplateSequence mandatory. The
            // inverse collection on the template is Feasibilities1.
            HasRequired(t => t.ResultTemplate)
                .WithMany(d => d.Feasibilities1)
                .HasForeignKey(d => new { d.ResultTemplateOid, d.ResultTemplateSequence });

            // Also required, so every Feasibility must point at a breakdown through StandardOid.
            HasRequired(t => t.Breakdown)
                .WithMany(d => d.Feasibilities)
                .HasForeignKey(d => d.StandardOid);
        }
        // ReSharper restore PossiblyMistakenUseOfParamsMethod
    }
}
