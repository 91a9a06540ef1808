using System.Collections.Generic;
using System;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Data.Recipe
{
	public class ExpertSystemAdminBo : ExpertSystemAdminDS
	{
        public ExpertSystemAdminBo()
			: base()
		{
		}

        public ExpertSystemAdminBo(ExpertSystemAdminDS expertSystemAdminDs)
			: this()
		{
			Merge(expertSystemAdminDs);
			AcceptChanges();
		}

		/// <summary>
		/// when a colorant set is add as new colorant set, the eventualy already existing expert group-links from the old colorant set will also be added to the new colorant set.
		/// </summary>
		public void AddLinksToNewColorantSet(Guid oldColorantSetOid, Guid newColorantSetOid) => AddLinksToNewColorantSet(this, oldColorantSetOid, newColorantSetOid);

        /// <summary>
        /// Links are gathered into a separate list first because adding rows to
        /// ColorantSet_ExpertGroup while enumerating it would invalidate the enumeration.
        /// </summary>
        public static void AddLinksToNewColorantSet(ExpertSystemAdminBo expertSystem, Guid oldColorantSetOid, Guid newColorantSetOid)
        {
            var liste = new List<ExpertGroupRow>();
            foreach (ColorantSet_ExpertGroupRow expertLink in expertSystem.ColorantSet_ExpertGroup.Where(i => ((!i.IsColorantSet_OIDNull()) && (i.ColorantSet_OID == oldColorantSetOid))))
            {
                // Links with a null or empty expert group are skipped, so the new colorant set
                // only receives links to real groups.
                if (!expertLink.IsExpertGroup_OIDNull() && expertLink.ExpertGroup_OID != Guid.Empty) { liste.Add(expertLink.ExpertGroupRow); }
            }
            foreach (ExpertGroupRow group in liste)
            {
                // Each copied link gets its own fresh sequential key; duplicates of the same group
                // on the old set are copied as duplicates.
                var goid = SequentialGuidCreator.NewGuid();
                expertSystem.ColorantSet_ExpertGroup.AddColorantSet_ExpertGroupRow(goid, newColorantSetOid, group);
            }
        }
    }
}
