using System.Windows.Forms;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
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
        /// Set while the thickness editors are written from code, so their change handlers do not
        /// write the values back.
        /// </summary>
        private bool isUpdate;

        /// <summary>
        /// The preview of the controller's colorant set (null without a colorant set).
        /// </summary>
        private IColorantSetPreview colorantSetPreview
        {
            get
            {
                var colorantSet = TaskController?.ColorantSet;
                if (colorantSet == null || colorantSet.ColorantSet.Count == 0)
                {
                    return null;
                }
                var oid = colorantSet.ColorantSet[0].ColorantSet_OID;
                return TaskController.ColorantSetPreviews.FirstOrDefault(p => p.Oid == oid);
            }
        }

        /// <summary>
        /// The default ink film thickness of the colorant set in millimetres (NaN if it has none).
        /// </summary>
        private double colorantSetDefaultThicknessInMm => colorantSetPreview?.GetDefaultThickness() ?? double.NaN;

        /// <summary>
        /// The input mode chosen with the three thickness check edits.
        /// </summary>
        private InkFilmThicknessInputMode InkFilmThicknessInput =>
            checkEditThicknessDefinitionFromRelativeInputValue.Checked ? InkFilmThicknessInputMode.Relative
            : checkEditThicknessDefinitionFromAbsoluteInputValue.Checked ? InkFilmThicknessInputMode.Absolute
            : InkFilmThicknessInputMode.ThicknessDefinition;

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
