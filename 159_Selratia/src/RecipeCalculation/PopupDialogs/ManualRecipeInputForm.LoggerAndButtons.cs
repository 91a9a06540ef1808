/*
 * Adds a logger shared by every instance of the form, plus an enum that identifies its buttons,
 * with None as the zero default.
 */
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions;
using Selratia.Framework.Interfaces;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class ManualRecipeInputForm : RootForm2    
    {
        /// <summary>
        /// Resolved once for the whole type; it stays null if ObjectFactory is null when the type
        /// initializes.
        /// </summary>
        private static readonly IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        private enum Buttons
        {
            None = 0,
            CalcThickness = 1,
            Predict = 2,
            Match = 3
        }
    }
}
