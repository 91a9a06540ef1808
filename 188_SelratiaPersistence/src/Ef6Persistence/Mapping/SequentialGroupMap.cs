/*
 * Maps SequentialGroup entities to the SequentialGroup table in the schema handed to the
 * constructor, with each stored property written to a column of the same name. Properties that
 * exist only in memory are excluded. Each group must belong to one product template, whose
 * SequentialGroups collection holds it, through ProductTemplateOid. Links to a parallel template
 * collection and to a folder collection are optional.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class SequentialGroupMap : EntityTypeConfiguration<SequentialGroup>
    {
        public SequentialGroupMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            //Table & Column mappings
            ToTable("SequentialGroup", dbSchema);
            // The key column is named plainly Oid rather than an entity-prefixed _OID name, and no
            // lengths are set, so string columns such as Name, BlackList and WhiteList take EF's
            // default size.
            Property(t => t.Oid).HasColumnName("Oid");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.DeltaELimit).HasColumnName("DeltaELimit");
            Property(t => t.ContrastLower).HasColumnName("ContrastLower");
            Property(t => t.ContrastUpper).HasColumnName("ContrastUpper");
            Property(t => t.Metamerism1Limit).HasColumnName("Metamerism1Limit");
            Property(t => t.Metamerism2Limit).HasColumnName("Metamerism2Limit");
            Property(t => t.CostLimit).HasColumnName("CostLimit");
            Property(t => t.DeltaEWeighting).HasColumnName("DeltaEWeighting");
            Property(t => t.MetamerismWeighting).HasColumnName("MetamerismWeighting");
            Property(t => t.ContrastWeighting).HasColumnName("ContrastWeighting");
            Property(t => t.CostWeighting).HasColumnName("CostWeighting");
            Property(t => t.SortWeightMode).HasColumnName("SortWeightMode");
            Property(t => t.UseOnlyWhiteList).HasColumnName("UseOnlyWhiteList");
            Property(t => t.BlackList).HasColumnName("BlackList");
            Property(t => t.WhiteList).HasColumnName("WhiteList");
            Property(t => t.ProductTemplateOid).HasColumnName("ProductTemplateOid");
            Property(t => t.ParallelTemplateCollectionOid).HasColumnName("ParallelTemplateCollectionOid");
            Property(t => t.SequentialGroupTypeEnum).HasColumnName("SequentialGroupTypeEnum");
            Property(t => t.FolderOid).HasColumnName("FolderOid");
            Property(t => t.FolderCollectionOid).HasColumnName("FolderCollectionOid");
            Property(t => t.DeltaECandidateRange).HasColumnName("DeltaECandidateRange");
            Property(t => t.IsContrastEnabled).HasColumnName("IsContrastEnabled");
            Property(t => t.SearchPropertiesBlob).HasColumnName("SearchPropertiesBlob");
            // Ignored properties get no column and EF neither loads nor saves them, so after a
            // query SortWeightModeObject, ExcludeList and SearchProperties hold only what the
            // entity itself sets.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
            Ignore(t => t.SortWeightModeObject);
            Ignore(t => t.ExcludeList);
            Ignore(t => t.SearchProperties);

            // Relationships
            HasRequired(t => t.ProductTemplate)
                .WithMany(t => t.SequentialGroups)
                .HasForeignKey(d => d.ProductTemplateOid);

            // Neither optional link names an inverse collection or a foreign key, so EF
            // conventions settle the key column, and a group may have neither collection set.
            HasOptional(t => t.ParallelTemplateCollection);

            HasOptional(t => t.FolderCollection);
        }
    }
}
