/*
 * Provides four read-only colour previews: predicted, physical, target and target substrate.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Ui;

public interface IHasRecipeResultMeasurementPreviews
{
  IHasColorPreviewReadonly PredictedPreview();
  IHasColorPreviewReadonly PhysicalPreview();
  IHasColorPreviewReadonly TargetPreview();
  IHasColorPreviewReadonly TargetSubstratePreview();
}
