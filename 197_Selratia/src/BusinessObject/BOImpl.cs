/*
 * Abstract base for business objects: subclasses supply the identity (OID), Save and RowState, and
 * the base derives equality, hashing and ordering from them. Two objects are equal only when they
 * have the same runtime type and the same OID, and for IResultSequence objects also the same
 * Sequence. Hashing uses the OID alone, so equal objects share a hash, while results that differ
 * only in sequence share a hash but are not equal.
 */
using System;
using System.Data;
using Selratia.Biz.Interfaces;


namespace Selratia.BusinessObject
{
    public abstract class BOImpl : NotifyImpl, IBO
    {
        public abstract Guid OID { get; }
        public abstract Boolean Save();
        public abstract DataRowState RowState { get; }

        public static T CreateNew<T>(Guid oid) where T: BOImpl
        {
            throw new NotImplementedException("Colibri.Biz.Core.BoRoot:CreateNewBo<T>() is only declared to illustrate the interface");
        }

        public static T Load<T>(Guid identifier, bool readOnly) where T : BOImpl
        {
            throw new NotImplementedException("Colibri.Biz.Core.BoRoot:Load<T>() is only declared to illustrate the interface");
        }

        public static T Load<T>(string copyPasteBLOB, bool readOnly) where T : BOImpl
        {
            throw new NotImplementedException("Colibri.Biz.Core.BoRoot:Load<T>() is only declared to illustrate the interface");
        }

        /// <summary>
        /// Ordering is handed to IBOComparer.CompareTo with this object as the first argument.
        /// </summary>
        public int CompareTo(IBO other)
        {
            return IBOComparer.CompareTo(this, other);
        }

        public override int GetHashCode()
        {
            return OID.GetHashCode();
        }

        public override bool Equals(object other)
        {
            // The cast of other to IResultSequence below cannot fail, because ret is only true
            // here when other has the same runtime type as this.
            bool ret = ((other is IBO) && OID.Equals(((IBO)other).OID) && GetType().Equals(other.GetType()));

            if (ret && this is IResultSequence)
                ret = ((IResultSequence) this).Sequence == ((IResultSequence) other).Sequence;
            
            return ret;
        }

        public virtual void Reload()
        {
            // Subclasses without their own Reload get an ApplicationException naming their runtime
            // type.
            throw new ApplicationException("Cannot reload " + GetType());
        }

        public virtual Boolean IsNew
        {
            // Base default; FeasibilityImpl and IngredientImpl override the getter with row-state
            // checks.
            get { return false; }
            set { throw new NotImplementedException("BOImpl.setIsNew()"); }
        }
    }
}
