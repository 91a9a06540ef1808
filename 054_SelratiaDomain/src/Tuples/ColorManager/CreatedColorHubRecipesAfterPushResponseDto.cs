/*
 * Mutable result holder that sorts recipes into accepted, existing and invalid lists plus error
 * messages; every list stays null until assigned.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Tuples.ColorManager
{
    public class CreatedColorHubRecipesAfterPushResponseDto
    {
        public List<object> AcceptedRecipes { get; set; }

        public List<object> ExistingRecipes { get; set; }

        public List<object> InvalidRecipes { get; set; }

        public List<string> ErrorMessages { get; set; }
    }
}
