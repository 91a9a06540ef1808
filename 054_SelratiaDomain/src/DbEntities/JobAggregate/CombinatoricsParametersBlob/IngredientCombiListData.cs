/*
 * Persisted model holding the Guid of an exclude list, written through SetValuePersistent; its
 * text form is that Guid alone.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    public class IngredientCombiListData : ModelBase
    {
        /// <summary>
        /// Obsolete, so direct construction warns and points to the factory; nothing is set here.
        /// </summary>
        [Obsolete("Please use IIngredientCombiListDataFactory instead!")]
        public IngredientCombiListData()
        {
        }
        [ModelProperty(PropertyAlias = "ExLiOi")]
        public Guid ExcludeListOid { get => excludeListOid; set => SetValuePersistent(ref excludeListOid, value); }

        private Guid excludeListOid;

        public override string ToString()
        {
            var str = ExcludeListOid.ToString();
            return str;
        }
    }
}
