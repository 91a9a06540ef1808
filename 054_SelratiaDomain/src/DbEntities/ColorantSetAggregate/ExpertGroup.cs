/*
 * A named expert group with info text. It owns link rows to expert options and is referenced by
 * colorant sets through ColorantSet_ExpertGroup rows. Both link collections are created on first
 * access, so the getters never return null. AddExpertOption builds a link, wires both of its sides
 * and appends it, and GetExpertOptions reads the options back through those links.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;
using System.Collections.Generic;
using Selratia.Framework.SequentialGuids;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class ExpertGroup : ModelBase, IReadOnlyExpertGroup
    {
        #region PersistentProperties

        private String name;
        private String info;

        #endregion PersistentProperties

        #region Navigation properties

        private ManualTrackingCollection<ColorantSet_ExpertGroup> colorantSetExpertGroup;
        private ManualTrackingCollection<ExpertGroup_ExpertOption> expertGroupExpertOption;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "Na")]
        public String Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "In")]
        public String Info
        {
            get { return info; }
            set { SetValuePersistent(ref info, value); }
        }


        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "CoSeExGr")]
        public virtual ManualTrackingCollection<ColorantSet_ExpertGroup> ColorantSet_ExpertGroup
        {
            get { return this.colorantSetExpertGroup ??= []; }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExGrExOp")]
        public virtual ManualTrackingCollection<ExpertGroup_ExpertOption> ExpertGroup_ExpertOption
        {
            get { return this.expertGroupExpertOption ??= []; }
        }

        /// <summary>
        /// Walks the links in collection order and returns each link's ExpertOption reference in a
        /// new array, so later changes to the collection do not alter the result. A link whose
        /// ExpertOption was never set contributes a null entry.
        /// </summary>
        public IReadOnlyCollection<IReadOnlyExpertOption> GetExpertOptions()
        {
            return this.ExpertGroup_ExpertOption.Select(i => i.ExpertOption).ToArray();
        }

        /// <summary>
        /// Copies this group's Oid into the new link at call time, so the group should already have
        /// its final Oid. Options already present are not checked, so adding one twice creates a
        /// second link. The cast routes Add through Collection&lt;T&gt;.
        /// </summary>
        public void AddExpertOption(ExpertOption expertOption)
        {
            var r = new ExpertGroup_ExpertOption();
            r.SetExpertGroup(this);
            r.SetExpertOption(expertOption);
            ((Collection<ExpertGroup_ExpertOption>)this.ExpertGroup_ExpertOption).Add(r);
        }

        #endregion ModelProperties

        #region Constructors

        public ExpertGroup()
            : base()
        {

        }

        #endregion Constructors

    }
}
