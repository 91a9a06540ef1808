/*
 * Gathers what a recipe report needs: custom properties, the recipe's sequence steps with direct
 * access to the last and the active step, and the related cans, colorant sets, machines, sites and
 * disclaimer HTML.
 */
using Selratia.Framework.Collections;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.Reporting
{
    public interface IRecipeData
    {
        List<ILabelValueData> CustomPropertyData { get; }
		List<ILabelValueData> CustomPropertyProductionData { get; }
		List<IRecipeSequenceData> RecipeSequenceData { get; }
        IRecipeSequenceData LastRecipeSequenceData { get; }
        IRecipeSequenceData ActiveRecipeSequenceData { get; }
        /// <summary>
        /// Can, machine and site lists have setters and can be replaced whole, unlike the get-only
        /// lists above.
        /// </summary>
        List<ICanData> CanData { get; set; }
        List<IColorantSetData> ColorantSetData { get;  }
        List<IMachineData> MachineData { get; set; }
        List<ISiteData> SiteData { get; set; }
        string DisclaimerHtml { get; set; }
    }
}
