/*
 * Configures how Entity Framework 6 stores ColorQuality objects: one table in the schema given to
 * the constructor, keyed by Oid. Each scalar property gets an explicit column name and position.
 * Three one-to-many links tie it to job evaluations, job sequences and conditions, and one
 * optional link ties it to a substrate. All of this is set once in the constructor, and it takes
 * effect only when the map is added to the model builder before the model is built.
 */
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    using Selratia.Domain.Attributes.AttributeContextImplementation;
    using Domain.DbEntities.ColorQualityAggregate;

    public class ColorQualityMap : EntityTypeConfiguration<ColorQuality>
    {
        /// <summary>
        /// dbSchema is passed straight to ToTable, so the same map can place the table in whichever
        /// schema the calling context supplies.
        /// </summary>
        public ColorQualityMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);

            this.ToTable("ColorQuality", dbSchema);

            // Column orders here run from 0 to 30 without gaps. They only decide column position
            // when EF creates the table, so a new property should take the next number, 31.
            this.Property(t => t.Oid).HasColumnName("Oid").HasColumnOrder(0);
            this.Property(t => t.Name).HasColumnName("Name").HasMaxLength(255).HasColumnOrder(1);
            this.Property(t => t.BusinessId).HasColumnName("BusinessId").HasMaxLength(255).HasColumnOrder(2);

            this.Property(t => t.ColorPreview).HasColumnName("ColorPreview").HasColumnOrder(3);
            this.Property(t => t.IsTemplate).HasColumnName("IsTemplate").HasColumnOrder(4);
            this.Property(t => t.IsReadyForProduction).HasColumnName("IsReadyForProduction").HasColumnOrder(5);
            this.Property(t => t.Passed).HasColumnName("Passed").HasColumnOrder(6);
            this.Property(t => t.Score).HasColumnName("Score").HasColumnOrder(7);

            this.Property(t => t.JobTypeEnum).HasColumnName("JobTypeEnum").HasColumnOrder(8);
            // The property and column names differ here: CurrentStatusType is read from and
            // written to the CurrentState column.
            this.Property(t => t.CurrentStatusType).HasColumnName("CurrentState").HasColumnOrder(9);

            this.Property(t => t.CreationDate).HasColumnName("CreationDate").HasColumnOrder(10);
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate").HasColumnOrder(11);
            this.Property(t => t.ColibriUser).HasColumnName("ColibriUser").HasMaxLength(255).HasColumnOrder(12);
            this.Property(t => t.ColibriUserOid).HasColumnName("ColibriUserOid").HasColumnOrder(13);
            // As a concurrency token, the TimeStamp value loaded with the row is added to the
            // WHERE clause of every update and delete EF issues. If another writer changed it
            // first, no row matches and SaveChanges throws DbUpdateConcurrencyException.
            this.Property(t => t.TimeStamp).HasColumnName("TimeStamp").HasColumnOrder(14).IsConcurrencyToken();

            this.Property(t => t.FolderOid).HasColumnName("FolderOid").HasColumnOrder(15);

            this.Property(t => t.LastSequenceNumber).HasColumnName("LastSequenceNumber").HasColumnOrder(16);
            this.Property(t => t.TargetOid).HasColumnName("TargetOid").HasColumnOrder(17);
            this.Property(t => t.SubstrateOid).HasColumnName("SubstrateOid").HasColumnOrder(18);
            this.Property(t => t.DefaultConditionOid).HasColumnName("DefaultConditionOid").HasColumnOrder(19);

            this.Property(t => t.Status).HasColumnName("Status").HasColumnOrder(20);
            this.Property(t => t.PassedIndex).HasColumnName("PassedIndex").HasColumnOrder(21);
            // The column name keeps an underscore, ColorQualityTemplate_Oid, which the property
            // name does not have.
            this.Property(t => t.ColorQualityTemplateOid).HasColumnName("ColorQualityTemplate_Oid").HasColumnOrder(22);

            this.Property(t => t.FolderPath).HasColumnName("FolderPath").HasColumnOrder(23);
            this.Property(t => t.Memo).HasColumnName("Memo").HasColumnOrder(24);

            this.Property(t => t.PassedColor).HasColumnName("PassedColor").HasMaxLength(255).HasColumnOrder(25);

            // The property ObsoleteColormatchTemplateOid is stored in a column named
            // ColormatchTemplateOid.
            this.Property(t => t.ObsoleteColormatchTemplateOid).HasColumnName("ColormatchTemplateOid").HasColumnOrder(26);
            this.Property(t => t.ColorQualityReportTemplateOid).HasColumnName("ColorQualityReportTemplateOid").HasColumnOrder(27);
            this.Property(t => t.ColorQualityReportTemplatePath).HasColumnName("ColorQualityReportTemplatePath").HasColumnOrder(28);

            this.Property(t => t.ClassicDesignOid).HasColumnName("ClassicDesignOid").HasColumnOrder(29);

            this.Property(t => t.AssessmentGroupTypeEnum).HasColumnName("AssessmentGroupTypeEnum").HasColumnOrder(30);

            // AttributeContext has no column, so any value it holds is not saved and is absent
            // after a ColorQuality is loaded again.
            this.Ignore(t => t.AttributeContext);

            // Each JobEvaluation must belong to a ColorQuality through a non-nullable
            // ColorQualityOid. No cascade setting is given here, so delete behaviour follows the
            // model's conventions.
            this.HasMany<JobEvaluation>(colorQuality => colorQuality.JobEvaluations)
                .WithRequired(jobEvaluation => jobEvaluation.ColorQuality)
                .HasForeignKey(jobEvaluation => jobEvaluation.ColorQualityOid);

            // A JobSequence may exist without a ColorQuality because ColorQualityOid is nullable.
            // Deleting a ColorQuality still deletes its job sequences, because cascade delete is
            // switched on explicitly.
            this.HasMany<JobSequence>(colorQuality => colorQuality.JobSequences)
                .WithOptional(jobSequence => jobSequence.ColorQuality)
                .HasForeignKey(jobSequence => jobSequence.ColorQualityOid)
                .WillCascadeOnDelete(true);

            // Conditions follow the same required pattern as JobEvaluations: each condition needs
            // a parent, linked through ColorQualityOid.
            this.HasMany(colorQuality => colorQuality.Conditions)
                .WithRequired(condition => condition.ColorQuality)
                .HasForeignKey(condition => condition.ColorQualityOid);

            // Substrate has no inverse navigation and no foreign key named here, so EF conventions
            // choose the column that links it.
            this.HasOptional(colorQuality => colorQuality.Substrate);
        }
    }
}
