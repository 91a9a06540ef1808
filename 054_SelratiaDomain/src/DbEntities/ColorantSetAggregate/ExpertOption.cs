/*
 * An expert option with a name and info text, sitting between groups and keys. Groups reach it
 * through ExpertGroup_ExpertOption rows, and it reaches its keys through ExpertOption_ExpertKey
 * rows, both created on first access. AddExpertKey creates and wires a key link, and GetExpertKeys
 * reads the keys back through the links that carry a key Oid.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;
using System.Collections.Generic;
using Selratia.Framework.SequentialGuids;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class ExpertOption : ModelBase, IReadOnlyExpertOption
    {
        #region PersistentProperties

        private String name;
        private String info;

        #endregion PersistentProperties

        #region Navigation properties

        private ManualTrackingCollection<ExpertGroup_ExpertOption> expertGroupExpertOption;
        private ManualTrackingCollection<ExpertOption_ExpertKey> expertOptionExpertKey;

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


        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "ExGrExOp")]
        public virtual ManualTrackingCollection<ExpertGroup_ExpertOption> ExpertGroup_ExpertOption
        {
            get { return this.expertGroupExpertOption ??= []; }
        }


        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExOpExKe")]
        public virtual ManualTrackingCollection<ExpertOption_ExpertKey> ExpertOption_ExpertKey
        {
            get { return this.expertOptionExpertKey ??= []; }
        }

        /// <summary>
        /// Skips links whose ExpertKeyOid is null, such as after SetExpertKey(null). The filter
        /// tests the key, not the reference, so a link that has a key Oid but no ExpertKey set
        /// still yields a null entry. The result is a new array.
        /// </summary>
        public IReadOnlyCollection<IReadOnlyExpertKey> GetExpertKeys()
        {
            return this.ExpertOption_ExpertKey.Where(j => j.ExpertKeyOid.HasValue).Select(i => i.ExpertKey).ToArray();
        }

        /// <summary>
        /// Wires the new link to this option and the given key, copying both Oids at this moment,
        /// then appends it. Passing null produces a link with a null ExpertKeyOid, which
        /// GetExpertKeys then leaves out.
        /// </summary>
        public void AddExpertKey(ExpertKey expertKey)
        {
            var r = new ExpertOption_ExpertKey();
            r.SetExpertOption(this);
            r.SetExpertKey(expertKey);
            ((Collection<ExpertOption_ExpertKey>)this.ExpertOption_ExpertKey).Add(r);
        }

        #endregion ModelProperties

        #region Constructors

        public ExpertOption()
            : base()
        {

        }

        #endregion Constructors

    }
}
