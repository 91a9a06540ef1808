/*
 * Adds boolean switches for colorant set searches on top of HasUserGroupFolderPkFilterSet, and its
 * constructors forward an optional id or id list. Every flag defaults to false, so an untouched
 * filter set leaves all of them off.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class ColorantSetFilterSet : HasUserGroupFolderPkFilterSet
    {
        private bool excludeCalibrationSample;
        private bool includeIngredientOnly;
        private bool includesForRecipeOnly;

        public ColorantSetFilterSet()
        {
        }

        public ColorantSetFilterSet(Guid id) : base(id)
        {
        }

        public ColorantSetFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        [ModelProperty(PropertyAlias = "ExCaSa")]
        public bool ExcludeCalibrationSample
        {
            get => excludeCalibrationSample;
            set => excludeCalibrationSample = value;
        }

        /// <summary>
        /// This flag and SkipReArrange are auto-properties, while the other three flags use
        /// explicit fields. Both forms behave the same to callers.
        /// </summary>
        [ModelProperty(PropertyAlias = "ExIn")]
        public bool ExcludeIngredients { get; set; }

        [ModelProperty(PropertyAlias = "InInOn")]
        public bool IncludeIngredientOnly
        {
            get => includeIngredientOnly;
            set => includeIngredientOnly = value;
        }

        [ModelProperty(PropertyAlias = "InReOn")]
        public bool IncludesForRecipeOnly 
        { 
            get => includesForRecipeOnly; 
            set => includesForRecipeOnly = value; 
        }

        [ModelProperty(PropertyAlias = "SkiReAr")]
        public bool SkipReArrange { get; set; }
    }
}
