/*
 * Gives the form one class-wide logger, built through the service locator's object factory.
 */
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class InkManualRecipeInputForm : RootForm2
    {
        /// <summary>
        /// Log stays null if no object factory is registered.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
    }
}
