/*
 * Maps AbstractJobSequence onto the JobSequence table in the given schema and sets up its
 * relationships. Evaluations reference the sequence through JobSequenceOid without cascade delete,
 * so they must be removed before their sequence. The optional metadata record is deleted along
 * with the sequence.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class AbstractJobSequenceMap : EntityTypeConfiguration<AbstractJobSequence>
	{
		public AbstractJobSequenceMap(string dbSchema)
		{
			// Primary Key
			HasKey(t => t.Oid);
		
			ToTable("JobSequence", dbSchema);
			Property(t => t.Oid).HasColumnName("Oid").HasColumnOrder(0);
			Property(t => t.Classification).HasColumnName("Classification").HasColumnOrder(1);
			Property(t => t.ColibriUser).HasColumnName("ColibriUser").HasColumnOrder(2).HasMaxLength(255);
			Property(t => t.ColibriUserOid).HasColumnName("ColibriUserOid").HasColumnOrder(3);

			Ignore(jobSequence => jobSequence.ColorPreview);

			// Relationships
			HasMany(jobSequence => jobSequence.JobSequenceEvaluations)
                .WithRequired(jobSequenceEvaluation => jobSequenceEvaluation.JobSequence).HasForeignKey(jobSequenceEvaluation => jobSequenceEvaluation.JobSequenceOid).WillCascadeOnDelete(false);
            // This is a one-to-zero-or-one relationship: the metadata's primary key is also its
            // reference to the sequence, and WillCascadeOnDelete removes the metadata when the
            // sequence is deleted.
            HasOptional(jobSequence => jobSequence.JobSequenceMetaData)
                .WithRequired(jobSequenceMetaData => jobSequenceMetaData.JobSequence)
                .WillCascadeOnDelete();
		}
	}
}
