/*
 * Settings categories with explicit codes 0 to 22; GroupSettings 0 is the default.
 */
namespace Selratia.Domain.Constants;

public enum SettingsType
{
	GroupSettings = 0,
	SearchSettings = 1,
	FileContainerSettings = 2,
	PowerBiSettings = 3,
	LibraryStateSettings = 4,
	UiSettings = 5,
	ThicknessDefinitionEditorSettings = 6,
	AniloxRollerEditorSettings = 7,
	ColorQualitySettings = 8,
	WidgetSettings = 9,
	JobMigrationSettings = 10,
	SubstrateEditorSettings = 11,
	CorrectionWorkflowSettings = 12,
	ProductionRecipeSettings = 13,
	ProductionAssessmentUserSettings = 14,
	SpectrometerSettings = 15,
	OnLoginSettings = 16,
	UserCommandShortcutSettings = 17,
	LibraryGlobalSettings = 18,
	UserImportExportSettings = 19,
	GlobalMaintenanceMessageSettings = 20,
	AbsorbencyDefinitionEditorSettings = 21,
	ProductionAssessmentSettings = 22,
	/// <summary>
	/// Property and User are numbered implicitly as 23 and 24; giving new members explicit codes
	/// after them keeps existing values unchanged.
	/// </summary>
	Property,
	User,
}
