/*
 * Holds the description of one relationship between two entities: the end names, their
 * multiplicities, the foreign and primary key column names, and the EF entity set.
 */
using System.Data.Entity.Core.Metadata.Edm;

namespace Selratia.Persistence.Ef6Persistence.Context
{
    public class DbContextMetaDataItem
    {
        public string FromEntity { get; set; }
        public string ToEntity { get; set; }
        public RelationshipMultiplicity FromMultiplicity { get; set; }
        public RelationshipMultiplicity ToMultiplicity { get; set; }
        public string ForeignKeyColumn { get; set; }
        public string PrimaryKeyColumn { get; set; }

        public EntitySetBase EntitySet { get; set; }
        /// <summary>
        /// Returns an empty string instead of null when no entity set is assigned.
        /// </summary>
        public string EntitySetName
        {
            get
            {
                if (EntitySet != null)
                {
                    return EntitySet.Name;
                }
                return string.Empty;
            }
        }

    }
}
