/*
 * Filters user group labels by owning group oid and by label type, and its constructors forward an
 * optional id or id list to FilterSet. Each collection adder ignores a null argument, creates its
 * set on first use and merges through UnionWith. The single-value adders wrap their value in a
 * collection expression and forward to those adders.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Filter;

namespace Selratia.Domain.EntitySearchParameters 
{
    public class ColibriUserGroupLabelFilterSet:FilterSet
    {
        private HashSet<Guid> colibriUserGroupOids;
        private HashSet<ColibriUserGroupLabelType> labels;

        public ColibriUserGroupLabelFilterSet()
        {
        }

        public ColibriUserGroupLabelFilterSet(Guid id) : base(id)
        {
        }

        public ColibriUserGroupLabelFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        [ModelProperty(PropertyAlias = "CoUsGrOis")]
        public HashSet<Guid> ColibriUserGroupOids { get => colibriUserGroupOids; set => colibriUserGroupOids = value; }

        [ModelProperty(PropertyAlias = "Las")]
        public HashSet<ColibriUserGroupLabelType> Labels { get => labels; set => labels = value; }

        /// <summary>
        /// Returning before the set is created means a null argument leaves ColibriUserGroupOids
        /// null if it was null before, rather than turning it into an empty set.
        /// </summary>
        public void AddColibriUserGroupOids(IEnumerable<Guid> newColibriUserGroupOids)
        {
            if (newColibriUserGroupOids == null)
            {
                return;
            }

            if (colibriUserGroupOids == null)
            {
                colibriUserGroupOids = new HashSet<Guid>();
            }

            colibriUserGroupOids.UnionWith(newColibriUserGroupOids);
        }

        public void AddColibriUserGroupOid(Guid newColibriUserGroupOid)
        {
            AddColibriUserGroupOids([newColibriUserGroupOid]);
        }

        public void AddLabels(IEnumerable<ColibriUserGroupLabelType> newLabels)
        {
            if (newLabels == null)
            {
                return;
            }

            if (labels == null)
            {
                labels = new HashSet<ColibriUserGroupLabelType>();
            }

            // Merging {X} into an existing {X, Y} leaves {X, Y}, with labels compared by the label
            // type's own equality.
            labels.UnionWith(newLabels);
        }

        public void AddLabel(ColibriUserGroupLabelType newLabel)
        {
            AddLabels([newLabel]);
        }
    }
}
