using System.Windows.Forms;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.VolumeTypeAggregate;
using Selratia.Domain.Enums;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.ThicknessCalculation;
using Selratia.Localization.Abstractions;
using Selratia.RecipeCalculation.PopupDialogs;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class StandardSelectionControl : BaseControl, IRecipeWizardStep
    {
        #region -- Private Fields --
        /// <summary>
        /// Null when the service locator has no object factory, so every use has to tolerate a
        /// missing logger.
        /// </summary>
        private static IColibriLoggerSingleton Logger = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<IColibriLoggerSingleton>();

        /// <summary>
        /// Specifies how the ink film thickness is entered.
        /// </summary>
        private enum InkFilmThicknessInputMode
        {
            /// <summary>
            /// Values are numbered explicitly so reordering the members never changes the integer
            /// each one maps to.
            /// </summary>
            Relative = 0,
            Absolute = 1,
            ThicknessDefinition = 2
        }
        #endregion
    }
}
