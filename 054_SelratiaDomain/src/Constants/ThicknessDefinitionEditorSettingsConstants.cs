/*
 * Editor default: showing only recommended calibration samples is off.
 */
namespace Selratia.Domain.Constants;

public static class ThicknessDefinitionEditorSettingsConstants
{
	public const bool DefaultShowOnlyRecommendedCalibrationSamples = false;
}
