/*
 * Persisted model naming an ingredient group by number and name, both written through
 * SetValuePersistent.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    public class IngredientGroup : ModelBase
    {
        [Obsolete("Please use ICombiParamIngredientGroupFactory instead!")]
        public IngredientGroup()
        {
        }
        /// <summary>
        /// The DefaultValue attributes are metadata only: a new instance starts with 0 and a null
        /// name, not 3 and the attribute's text.
        /// </summary>
        [DefaultValue(3)]
        [ModelProperty(PropertyAlias = "InGrId")]
        public int IngredientGroupId { get => ingredientGroupId; set => SetValuePersistent(ref ingredientGroupId, value); }

        [DefaultValue("Colorants")]
        [ModelProperty(PropertyAlias = "Na")]
        public string Name { get => name; set => SetValuePersistent(ref name, value); }

        private int ingredientGroupId;
        private string name;

        public override string ToString()
        {
            // Gives for example "3|Colorants"; a null Name leaves the part after the pipe empty.
            var str = IngredientGroupId + "|" +
                      Name;
            return str;
        }
    }
}
