/*
 * Link row joining one expert group to one expert option. Each side is stored as a nullable Guid
 * key plus an object reference. The two Set methods keep each key in step with its reference, and
 * ExpertGroup.AddExpertOption calls both before adding the row to the group's collection.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class ExpertGroup_ExpertOption : ModelBase
    {
        #region PersistentProperties

        private Guid? expertGroupOid;
        private Guid? expertOptionOid;

        #endregion PersistentProperties

        #region Navigation properties

        private ExpertGroup expertGroup;
        private ExpertOption expertOption;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExGrOi")]
        public Guid? ExpertGroupOid
        {
            get { return expertGroupOid; }
            set { SetValuePersistent(ref expertGroupOid, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExOpOi")]
        public Guid? ExpertOptionOid
        {
            get { return expertOptionOid; }
            set { SetValuePersistent(ref expertOptionOid, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "ExGr")]
        public virtual ExpertGroup ExpertGroup
        {
            get { return expertGroup; }
            set { SetValue(ref expertGroup, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "ExOp")]
        public virtual ExpertOption ExpertOption
        {
            get { return expertOption; }
            set { SetValue(ref expertOption, value); }
        }

        /// <summary>
        /// Sets the reference before the key. Null clears both, so a link detached from its group
        /// reports a null ExpertGroupOid rather than the previous group's Oid.
        /// </summary>
        public void SetExpertGroup(ExpertGroup newExpertGroup)
        {
            this.ExpertGroup = newExpertGroup;
            if (newExpertGroup != null)
            {
                ExpertGroupOid = newExpertGroup.Oid;
            }
            else
            {
                ExpertGroupOid = null;
            }
        }

        /// <summary>
        /// The option key is taken from newExpertOption.Oid at this moment. If the option is given
        /// a new Oid afterwards, this key does not follow it until the method is called again. Null
        /// clears both the reference and the key.
        /// </summary>
        public void SetExpertOption(ExpertOption newExpertOption)
        {
            this.ExpertOption = newExpertOption;
            if (newExpertOption != null)
            {
                ExpertOptionOid = newExpertOption.Oid;
            }
            else
            {
                ExpertOptionOid = null;
            }
        }

        #endregion ModelProperties

        #region Constructors

        public ExpertGroup_ExpertOption()
            : base()
        {

        }

        #endregion Constructors

    }
}
