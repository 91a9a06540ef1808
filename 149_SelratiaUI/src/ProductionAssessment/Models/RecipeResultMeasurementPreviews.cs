/*
 * Holds the four colour previews of a recipe result: target, physical, predicted and target
 * substrate. At construction each string is wrapped in a private read-only preview object. The
 * accessor methods hand back those same wrapper instances on every call instead of building new
 * ones.
 */
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;


namespace Selratia.Ui.ProductionAssessment.Models
{
    public class RecipeResultMeasurementPreviews : IHasRecipeResultMeasurementPreviews
    {
        private readonly IHasColorPreviewReadonly targetColorPreview;
        private readonly IHasColorPreviewReadonly physicalColorPreview;
        private readonly IHasColorPreviewReadonly predictedColorPreview;
        private readonly IHasColorPreviewReadonly substrateColorPreview;

        public RecipeResultMeasurementPreviews(string targetColorPreview, string physicalColorPreview, string predictedColorPreview, string substrateColorPreview)
        {
            // The strings are stored as given with no check, so a null argument yields a preview
            // whose ColorPreview is null.
            this.targetColorPreview = new ColorPreviewReadonly(targetColorPreview);
            this.physicalColorPreview = new ColorPreviewReadonly(physicalColorPreview);
            this.predictedColorPreview = new ColorPreviewReadonly(predictedColorPreview);
            this.substrateColorPreview = new ColorPreviewReadonly(substrateColorPreview);
        }
        
        public IHasColorPreviewReadonly PredictedPreview()
        {
            return predictedColorPreview;
        }

        public IHasColorPreviewReadonly PhysicalPreview()
        {
            return physicalColorPreview;
        }

        public IHasColorPreviewReadonly TargetPreview()
        {
            return targetColorPreview;
        }

        /// <summary>
        /// Returns the preview built from the fourth constructor argument, substrateColorPreview.
        /// </summary>
        public IHasColorPreviewReadonly TargetSubstratePreview()
        {
            return substrateColorPreview;
        }

        /// <summary>
        /// Minimal immutable implementation of IHasColorPreviewReadonly. Because it is private and
        /// nested, only this class can create it.
        /// </summary>
        private class ColorPreviewReadonly : IHasColorPreviewReadonly
        {
            public ColorPreviewReadonly(string colorPreview)
            {
                ColorPreview = colorPreview;
            }
            public string ColorPreview { get; }
        }
    }
}
