/*
 * Link row joining one expert option to one expert key. Each side is kept as a nullable Guid key
 * and an object reference. ExpertOption.AddExpertKey builds these rows through the two Set
 * methods. ExpertOption.GetExpertKeys includes a row only when ExpertKeyOid holds a value.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class ExpertOption_ExpertKey : ModelBase
    {
        #region PersistentProperties

        private Guid? expertOptionOid;
        private Guid? expertKeyOid;

        #endregion PersistentProperties

        #region Navigation properties

        private ExpertKey expertKey;
        private ExpertOption expertOption;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExOpOi")]
        public Guid? ExpertOptionOid
        {
            get { return expertOptionOid; }
            set { SetValuePersistent(ref expertOptionOid, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExKeOi")]
        public Guid? ExpertKeyOid
        {
            get { return expertKeyOid; }
            set { SetValuePersistent(ref expertKeyOid, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "ExKe")]
        public virtual ExpertKey ExpertKey
        {
            get { return expertKey; }
            set { SetValue(ref expertKey, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "ExOp")]
        public virtual ExpertOption ExpertOption
        {
            get { return expertOption; }
            set { SetValue(ref expertOption, value); }
        }

        /// <summary>
        /// Assigns the reference, then the key. A null argument clears the key, which makes
        /// GetExpertKeys drop this row. A non-null argument copies the key's current Oid, which
        /// does not follow later changes to it.
        /// </summary>
        public void SetExpertKey(ExpertKey newExpertKey)
        {
            this.ExpertKey = newExpertKey;
            if (newExpertKey != null)
            {
                ExpertKeyOid = newExpertKey.Oid;
            }
            else
            {
                ExpertKeyOid = null;
            }
        }

        /// <summary>
        /// The option side follows the same order. Null clears ExpertOptionOid instead of keeping
        /// the previous option's Oid.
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

        public ExpertOption_ExpertKey()
            : base()
        {

        }

        #endregion Constructors
    }
}
