/*
 * Carries display data for an ingredient combination list: names and text forms instead of
 * identifiers and child collections. Each property is stored through ModelBase's
 * SetValuePersistent under a ModelProperty alias. Name and ModificationDate use the same aliases
 * as on IngredientCombiList.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists
{
    public class IngredientCombiListPreview : ModelBase, IPreviewElement
    {
        private string name;
        private string colorantSetName;
        private DateTime modificationDate;
        private string colorGroupCombisString;
        private string ingredientCombisString;

        [ModelProperty(PropertyAlias = "Name")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        /// <summary>
        /// Holds the colorant set's name as text, where IngredientCombiList stores only the set's
        /// identifier.
        /// </summary>
        [ModelProperty(PropertyAlias = "CoSeNa")]
        public string ColorantSetName
        {
            get { return colorantSetName; }
            set { SetValuePersistent(ref colorantSetName, value); }
        }

        [ModelProperty(PropertyAlias = "MoDa")]
        public DateTime ModificationDate
        {
            get { return modificationDate; }
            set { SetValuePersistent(ref modificationDate, value); }
        }

        /// <summary>
        /// Each group of combinations is held as a single string rather than as a collection, so
        /// this type has no child entities to track.
        /// </summary>
        [ModelProperty(PropertyAlias = "CoGrCoSt")]
        public string ColorGroupCombisString
        {
            get { return colorGroupCombisString; }
            set { SetValuePersistent(ref colorGroupCombisString, value); }
        }

        [ModelProperty(PropertyAlias = "InCoSt")]
        public string IngredientCombisString
        {
            get { return ingredientCombisString; }
            set { SetValuePersistent(ref ingredientCombisString, value); }
        }
    }
}
