/*
 * Maps AbstractJobLimit onto the JobLimit table in the given schema, keyed by Oid with explicit
 * column positions, and links each limit to an optional custom attribute.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class AbstractJobLimitMap : EntityTypeConfiguration<AbstractJobLimit>
	{
		public AbstractJobLimitMap(string dbSchema)
		{
			ToTable("JobLimit", dbSchema).HasKey(ql => ql.Oid);
			
			Property(ql => ql.Oid).HasColumnName("Oid").HasColumnOrder(0);
			Property(ql => ql.AttributeTypeOid).HasColumnName("AttributeTypeOid").HasColumnOrder(1);
			Property(ql => ql.Active).HasColumnName("Active").HasColumnOrder(2);
			Property(ql => ql.UpperLimitValue).HasColumnName("UpperLimitValue").HasColumnOrder(3);
			Property(ql => ql.AboveUpperLimitIndex).HasColumnName("AboveUpperLimitIndex").HasColumnOrder(4);
			Property(ql => ql.BelowUpperLimitIndex).HasColumnName("BelowUpperLimitIndex").HasColumnOrder(5);
			// Only the Blob columns are persisted. The AdditionalLimitValues and LimitExtension
			// properties ignored below are never read or written by EF, so only what these blob
			// properties hold is saved.
			Property(ql => ql.AdditionalLimitValuesBlob).HasColumnName("AdditionalLimitValuesBlob").HasColumnOrder(6);
			Property(ql => ql.IsAbsolute).HasColumnName("IsAbsolute").HasColumnOrder(8);
			Property(ql => ql.AboveUpperLimitScoringParameter).HasColumnName("AboveUpperLimitScoringParameter").HasColumnOrder(11);
			Property(ql => ql.BelowUpperLimitScoringParameter).HasColumnName("BelowUpperLimitScoringParameter").HasColumnOrder(12);
			Property(ql => ql.LimitExtensionBlob).HasColumnName("LimitExtensionBlob").HasColumnOrder(13);
			Property(ql => ql.SortingOrder).HasColumnName("SortingOrder").HasColumnOrder(14);

			// This is a one-to-zero-or-one relationship. In EF6 the custom attribute has no
			// separate foreign key column; its own primary key doubles as the reference to the job
			// limit's Oid, so an attribute cannot exist without its limit.
			HasOptional(ql => ql.CustomAttribute).WithRequired(ca => ca.AbstractJobLimit);
			
			Ignore(t => t.AdditionalLimitValues);
			Ignore(t => t.LimitExtension);
			Ignore(ql => ql.TrackingState);
			Ignore(ql => ql.ModifiedProperties);
		}
	}
}
