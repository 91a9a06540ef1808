/*
 * Carries what the color quality wizard needs when it opens. The ColorQuality element, the main
 * view model and the folder type go to the shared open-entity base, and this class holds the
 * wizard-only flags and the step to start on.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class ColorQualityWizardOpenFileCommandParameters : OpenModelBaseEntityCommandParameters<ColorQuality>
    {
        /// <summary>
        /// Every value is fixed in the constructor and exposed through get-only properties. When
        /// the caller omits the step, the wizard starts at JobInformation.
        /// </summary>
        public ColorQualityWizardOpenFileCommandParameters(
            ColorQuality colorQualityElement,
            IMainViewModel mainViewModel,
            FolderType folderType,
            bool validateAllSteps,
            bool createdFromScratch,
            ColorQualityWizardStepEnumeration colorQualityWizardStep = ColorQualityWizardStepEnumeration.JobInformation)
            : base(colorQualityElement, mainViewModel, folderType)
        {
            ValidateAllSteps = validateAllSteps;
            CreatedFromScratch = createdFromScratch;
            ColorQualityWizardStep = colorQualityWizardStep;
        }

        public ColorQualityWizardStepEnumeration ColorQualityWizardStep { get; }

        public bool ValidateAllSteps { get; }

        public bool CreatedFromScratch { get; }
    }
}
